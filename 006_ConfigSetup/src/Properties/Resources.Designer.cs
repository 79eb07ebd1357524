namespace Config.Setup.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Config.Setup.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  wird konfiguriert ....
        /// </summary>
        internal static string CONFIGURE_APP {
            get {
                return ResourceManager.GetString("CONFIGURE_APP", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  ist konfiguriert..
        /// </summary>
        internal static string CONFIGURE_APP_END {
            get {
                return ResourceManager.GetString("CONFIGURE_APP_END", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Weiter.
        /// </summary>
        internal static string CONTINUE {
            get {
                return ResourceManager.GetString("CONTINUE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installation.
        /// </summary>
        internal static string INFO_TITLE {
            get {
                return ResourceManager.GetString("INFO_TITLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Produkt.
        /// </summary>
        internal static string INFO_PRODUCTNAME {
            get {
                return ResourceManager.GetString("INFO_PRODUCTNAME", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        internal static string INFO_PRODUCTVERSION {
            get {
                return ResourceManager.GetString("INFO_PRODUCTVERSION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Neuinstallation.
        /// </summary>
        internal static string INFO_NEWINSTALL {
            get {
                return ResourceManager.GetString("INFO_NEWINSTALL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installationsart.
        /// </summary>
        internal static string INFO_INSTALLTYPE {
            get {
                return ResourceManager.GetString("INFO_INSTALLTYPE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installationsordner.
        /// </summary>
        internal static string INFO_INSTALLDIR {
            get {
                return ResourceManager.GetString("INFO_INSTALLDIR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Freigabeordner.
        /// </summary>
        internal static string INFO_SHAREDFOLDER {
            get {
                return ResourceManager.GetString("INFO_SHAREDFOLDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Server.
        /// </summary>
        internal static string INFO_SERVER {
            get {
                return ResourceManager.GetString("INFO_SERVER", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ja.
        /// </summary>
        internal static string YES {
            get {
                return ResourceManager.GetString("YES", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Nein.
        /// </summary>
        internal static string NO {
            get {
                return ResourceManager.GetString("NO", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Setup-Dateien werden kopiert ... {0} %.
        /// </summary>
        internal static string COPY_SETUP_FILES {
            get {
                return ResourceManager.GetString("COPY_SETUP_FILES", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Manual.pdf.
        /// </summary>
        internal static string MANUAL_FILE {
            get {
                return ResourceManager.GetString("MANUAL_FILE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Handbuch des Archivs.
        /// </summary>
        internal static string MANUAL_LINK_DESC {
            get {
                return ResourceManager.GetString("MANUAL_LINK_DESC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Handbuch.lnk.
        /// </summary>
        internal static string MANUAL_LINK_LABEL {
            get {
                return ResourceManager.GetString("MANUAL_LINK_LABEL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to OfficeEmbedded.reg.
        /// </summary>
        internal static string REGISTRY_OFFICE_EMBEDDED_FILE {
            get {
                return ResourceManager.GetString("REGISTRY_OFFICE_EMBEDDED_FILE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Office-Dokumente eingebettet im Archiv anzeigen.
        /// </summary>
        internal static string REGISTRY_OFFICE_EMBEDDED_LINK_DESC {
            get {
                return ResourceManager.GetString("REGISTRY_OFFICE_EMBEDDED_LINK_DESC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Office eingebettet anzeigen.lnk.
        /// </summary>
        internal static string REGISTRY_OFFICE_EMBEDDED_LINK_LABEL {
            get {
                return ResourceManager.GetString("REGISTRY_OFFICE_EMBEDDED_LINK_LABEL", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Net025 {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Net025", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap P_F015 {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("P_F015", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap arrow_down_green {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("arrow_down_green", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap arrow_up_green1 {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("arrow_up_green1", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap fail {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("fail", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap information {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("information", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap minimize {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("minimize", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap next {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("next", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap ok {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("ok", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap view {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("view", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap warning {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("warning", resourceCulture);
            }
        }
    }
}
