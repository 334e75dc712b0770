namespace IEEE8021xUploader.Resources {
    /// <summary>
    ///   Строго типизированный класс ресурсов для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой VS-проект.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }

        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("IEEE8021xUploader.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Выполняет поиск локализованной строки, похожей на Browse....
        /// </summary>
        internal static string BTN_BROWSE {
            get {
                return ResourceManager.GetString("BTN_BROWSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Выполняет поиск локализованной строки, похожей на Delete.
        /// </summary>
        internal static string BTN_DELETE {
            get {
                return ResourceManager.GetString("BTN_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Выполняет поиск локализованной строки, похожей на Install.
        /// </summary>
        internal static string BTN_INSTALL {
            get {
                return ResourceManager.GetString("BTN_INSTALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Выполняет поиск локализованной строки, похожей на CA Certificate File.
        /// </summary>
        internal static string FILE_CACERT {
            get {
                return ResourceManager.GetString("FILE_CACERT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Выполняет поиск локализованной строки, похожей на Client Certificate File.
        /// </summary>
        internal static string FILE_CLIENTCERT {
            get {
                return ResourceManager.GetString("FILE_CLIENTCERT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Выполняет поиск локализованной строки, похожей на Client Key File.
        /// </summary>
        internal static string FILE_CLIENTKEY {
            get {
                return ResourceManager.GetString("FILE_CLIENTKEY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Выполняет поиск локализованной строки, похожей на Error reading file.
        /// </summary>
        internal static string MSG_FILEREADERR {
            get {
                return ResourceManager.GetString("MSG_FILEREADERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Выполняет поиск локализованной строки, похожей на CA Certificate :.
        /// </summary>
        internal static string TXTBLK_CACERT {
            get {
                return ResourceManager.GetString("TXTBLK_CACERT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Выполняет поиск локализованной строки, похожей на Client Certificate :.
        /// </summary>
        internal static string TXTBLK_CLIENTCERT {
            get {
                return ResourceManager.GetString("TXTBLK_CLIENTCERT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Выполняет поиск локализованной строки, похожей на Client Key :.
        /// </summary>
        internal static string TXTBLK_CLIENTKEY {
            get {
                return ResourceManager.GetString("TXTBLK_CLIENTKEY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Выполняет поиск локализованной строки, похожей на Installed.
        /// </summary>
        internal static string TXTBLK_INSTALLED {
            get {
                return ResourceManager.GetString("TXTBLK_INSTALLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Выполняет поиск локализованной строки, похожей на Not Installed.
        /// </summary>
        internal static string TXTBLK_NOTAVAILABLE {
            get {
                return ResourceManager.GetString("TXTBLK_NOTAVAILABLE", resourceCulture);
            }
        }
    }
}
