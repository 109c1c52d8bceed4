namespace Branonor.ElsaLix.Common.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc. (Common/Resources/Messages.resx)
    /// </summary>
    // Strongly typed resource class in the shape of the resource Designer classes; the keys are those its callers read.
    // To add a member, add the key to the .resx and a property here.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Messages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Messages() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Branonor.ElsaLix.Common.Resources.Messages", typeof(Messages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_CustomListDoesNotExist.
        /// </summary>
        public static string Services_CustomListDoesNotExist {
            get {
                return ResourceManager.GetString("Services_CustomListDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_CustomListIdNotNull.
        /// </summary>
        public static string Services_CustomListIdNotNull {
            get {
                return ResourceManager.GetString("Services_CustomListIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_CustomListNotBelongToProject.
        /// </summary>
        public static string Services_CustomListNotBelongToProject {
            get {
                return ResourceManager.GetString("Services_CustomListNotBelongToProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_CustomPropertyDoesNotExist.
        /// </summary>
        public static string Services_CustomPropertyDoesNotExist {
            get {
                return ResourceManager.GetString("Services_CustomPropertyDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_CustomPropertyIdNotNull.
        /// </summary>
        public static string Services_CustomPropertyIdNotNull {
            get {
                return ResourceManager.GetString("Services_CustomPropertyIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_CustomPropertyNotBelongToProject.
        /// </summary>
        public static string Services_CustomPropertyNotBelongToProject {
            get {
                return ResourceManager.GetString("Services_CustomPropertyNotBelongToProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_CustomPropertyValueIdNotNull.
        /// </summary>
        public static string Services_CustomPropertyValueIdNotNull {
            get {
                return ResourceManager.GetString("Services_CustomPropertyValueIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WebPartBase_NotAuthorizedForProjectTemplate.
        /// </summary>
        public static string WebPartBase_NotAuthorizedForProjectTemplate {
            get {
                return ResourceManager.GetString("WebPartBase_NotAuthorizedForProjectTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WebPartBase_NotAuthorizedToEditProjectTemplate.
        /// </summary>
        public static string WebPartBase_NotAuthorizedToEditProjectTemplate {
            get {
                return ResourceManager.GetString("WebPartBase_NotAuthorizedToEditProjectTemplate", resourceCulture);
            }
        }
    }
}
