namespace Resources {
    internal partial class Main {
        
        internal static string UserRequests_Title {
            get {
                return ResourceManager.GetString("UserRequests_Title", resourceCulture);
            }
        }
        
        internal static string UserRequests_TitleLong {
            get {
                return ResourceManager.GetString("UserRequests_TitleLong", resourceCulture);
            }
        }
        
        internal static string VersionControlProviderDetails_ViewEvents {
            get {
                return ResourceManager.GetString("VersionControlProviderDetails_ViewEvents", resourceCulture);
            }
        }
        
        internal static string WorkflowTransition_RequireSignature {
            get {
                return ResourceManager.GetString("WorkflowTransition_RequireSignature", resourceCulture);
            }
        }
    }
}
