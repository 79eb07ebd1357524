namespace Config.FaxSettings {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class UserMessages {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal UserMessages() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Config.FaxSettings.UserMessages", typeof(UserMessages).Assembly);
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
        ///   Looks up a localized string similar to Wählen Sie den Ordner der FRITZ!fax-Daten aus..
        /// </summary>
        internal static string BROWSE_FOLDER_FOR_DB {
            get {
                return ResourceManager.GetString("BROWSE_FOLDER_FOR_DB", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Soll der Faxserver von diesem Computer entfernt werden?.
        /// </summary>
        internal static string CONFIRM_REMOVAL {
            get {
                return ResourceManager.GetString("CONFIRM_REMOVAL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Es konnte keine Verbindung zum Datenbankserver hergestellt werden..
        /// </summary>
        internal static string NO_CONNECTION_TO_DB_SRV {
            get {
                return ResourceManager.GetString("NO_CONNECTION_TO_DB_SRV", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Die Kennwörter stimmen nicht überein..
        /// </summary>
        internal static string PASSWORDS_NOT_MATCH {
            get {
                return ResourceManager.GetString("PASSWORDS_NOT_MATCH", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bitte wählen Sie den Ordner der FRITZ!fax-Daten aus..
        /// </summary>
        internal static string SELECT_PATH {
            get {
                return ResourceManager.GetString("SELECT_PATH", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Der Faxserver kann nur auf dem Computer entfernt werden, auf dem er installiert ist..
        /// </summary>
        internal static string SRV_DELETE_SAME_MACHINE {
            get {
                return ResourceManager.GetString("SRV_DELETE_SAME_MACHINE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Der Faxserver wurde erfolgreich installiert..
        /// </summary>
        internal static string SRV_INSTALLED {
            get {
                return ResourceManager.GetString("SRV_INSTALLED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Der Faxserver konnte nicht als Dienst registriert werden..
        /// </summary>
        internal static string SRV_NOT_AS_SERVICE {
            get {
                return ResourceManager.GetString("SRV_NOT_AS_SERVICE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Der Faxserver konnte nicht aus der Datenbank entfernt werden..
        /// </summary>
        internal static string SRV_NOT_DELETED_IN_DB {
            get {
                return ResourceManager.GetString("SRV_NOT_DELETED_IN_DB", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Die Einstellungen des Faxservers konnten nicht aus der Registrierung entfernt werden..
        /// </summary>
        internal static string SRV_NOT_DELETED_IN_REG {
            get {
                return ResourceManager.GetString("SRV_NOT_DELETED_IN_REG", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Der Dienst des Faxservers konnte nicht entfernt werden..
        /// </summary>
        internal static string SRV_NOT_EXECUTABLE {
            get {
                return ResourceManager.GetString("SRV_NOT_EXECUTABLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Der Faxserver wurde nicht vollständig entfernt..
        /// </summary>
        internal static string SRV_NOT_FULLY_DELETED {
            get {
                return ResourceManager.GetString("SRV_NOT_FULLY_DELETED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Der Faxserver konnte nicht in der Datenbank eingetragen werden..
        /// </summary>
        internal static string SRV_NOT_IN_DB {
            get {
                return ResourceManager.GetString("SRV_NOT_IN_DB", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Der Faxserver wurde entfernt..
        /// </summary>
        internal static string SRV_UNINSTALLED {
            get {
                return ResourceManager.GetString("SRV_UNINSTALLED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Auf diesem Computer ist bereits ein Faxserver eingerichtet. Sollen die Änderungen übernommen werden?.
        /// </summary>
        internal static string VALIDATE_MODIFICATIONS {
            get {
                return ResourceManager.GetString("VALIDATE_MODIFICATIONS", resourceCulture);
            }
        }
    }
}
