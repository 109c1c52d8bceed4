#pragma warning disable 1591

namespace Branonor.ElsaLix.TestSuite.SpiraImport {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ImportSoap", Namespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/")]
    public partial class Import : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ConnectToProjectOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateProjectOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddRequirementTestCoverageOperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveRequirementTestCoverageOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddRequirementOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveIncidentPrioritiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveIncidentSeveritiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveIncidentTypesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveIncidentStatusesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveNewIncidentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveIncidentByIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateIncidentOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateRequirementOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateTestCaseOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddRequirement2OperationCompleted;
        
        private System.Threading.SendOrPostCallback AddTestFolderOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateTestRunOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveTestRunOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddAttachmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddTestSetOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddTestSetTestCaseMappingOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddTestCaseOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddTestStepOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveDataMappingEntriesOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveDataMappingEntriesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveLastRunDateOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveRunFailureOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveRunSuccessOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveRunWarningOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWebServerUrlOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateTestCaseParameterTokenOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddTestCaseParameterOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveProjectCustomPropertiesPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddTestStepLinkOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveProjectCustomPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveArtifactCustomPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddCustomPropertyValueOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateArtifactCustomPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddCustomPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddIncidentSeverityOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddIncidentTypeOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddIncidentStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddIncidentPriorityOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddIncidentResolutionOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddIncidentOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveServerDateTimeOperationCompleted;
        
        private System.Threading.SendOrPostCallback AuthenticateOperationCompleted;
        
        private System.Threading.SendOrPostCallback DisconnectOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveProjectListOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public Import() {
            this.Url = "http://localhost/ElsaLix/Services/Import.asmx";
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event ConnectToProjectCompletedEventHandler ConnectToProjectCompleted;
        
        public event CreateProjectCompletedEventHandler CreateProjectCompleted;
        
        public event AddUserCompletedEventHandler AddUserCompleted;
        
        public event AddRequirementTestCoverageCompletedEventHandler AddRequirementTestCoverageCompleted;
        
        public event RemoveRequirementTestCoverageCompletedEventHandler RemoveRequirementTestCoverageCompleted;
        
        public event AddRequirementCompletedEventHandler AddRequirementCompleted;
        
        public event RetrieveIncidentPrioritiesCompletedEventHandler RetrieveIncidentPrioritiesCompleted;
        
        public event RetrieveIncidentSeveritiesCompletedEventHandler RetrieveIncidentSeveritiesCompleted;
        
        public event RetrieveIncidentTypesCompletedEventHandler RetrieveIncidentTypesCompleted;
        
        public event RetrieveIncidentStatusesCompletedEventHandler RetrieveIncidentStatusesCompleted;
        
        public event RetrieveNewIncidentsCompletedEventHandler RetrieveNewIncidentsCompleted;
        
        public event RetrieveIncidentByIdCompletedEventHandler RetrieveIncidentByIdCompleted;
        
        public event UpdateIncidentCompletedEventHandler UpdateIncidentCompleted;
        
        public event UpdateRequirementCompletedEventHandler UpdateRequirementCompleted;
        
        public event UpdateTestCaseCompletedEventHandler UpdateTestCaseCompleted;
        
        public event AddRequirement2CompletedEventHandler AddRequirement2Completed;
        
        public event AddTestFolderCompletedEventHandler AddTestFolderCompleted;
        
        public event CreateTestRunCompletedEventHandler CreateTestRunCompleted;
        
        public event SaveTestRunCompletedEventHandler SaveTestRunCompleted;
        
        public event AddAttachmentCompletedEventHandler AddAttachmentCompleted;
        
        public event AddTestSetCompletedEventHandler AddTestSetCompleted;
        
        public event AddTestSetTestCaseMappingCompletedEventHandler AddTestSetTestCaseMappingCompleted;
        
        public event AddTestCaseCompletedEventHandler AddTestCaseCompleted;
        
        public event AddTestStepCompletedEventHandler AddTestStepCompleted;
        
        public event RetrieveDataMappingEntriesCompletedEventHandler RetrieveDataMappingEntriesCompleted;
        
        public event SaveDataMappingEntriesCompletedEventHandler SaveDataMappingEntriesCompleted;
        
        public event RetrieveLastRunDateCompletedEventHandler RetrieveLastRunDateCompleted;
        
        public event SaveRunFailureCompletedEventHandler SaveRunFailureCompleted;
        
        public event SaveRunSuccessCompletedEventHandler SaveRunSuccessCompleted;
        
        public event SaveRunWarningCompletedEventHandler SaveRunWarningCompleted;
        
        public event GetWebServerUrlCompletedEventHandler GetWebServerUrlCompleted;
        
        public event CreateTestCaseParameterTokenCompletedEventHandler CreateTestCaseParameterTokenCompleted;
        
        public event AddTestCaseParameterCompletedEventHandler AddTestCaseParameterCompleted;
        
        public event SaveProjectCustomPropertiesPropertiesCompletedEventHandler SaveProjectCustomPropertiesPropertiesCompleted;
        
        public event AddTestStepLinkCompletedEventHandler AddTestStepLinkCompleted;
        
        public event RetrieveProjectCustomPropertiesCompletedEventHandler RetrieveProjectCustomPropertiesCompleted;
        
        public event RetrieveArtifactCustomPropertiesCompletedEventHandler RetrieveArtifactCustomPropertiesCompleted;
        
        public event AddCustomPropertyValueCompletedEventHandler AddCustomPropertyValueCompleted;
        
        public event UpdateArtifactCustomPropertiesCompletedEventHandler UpdateArtifactCustomPropertiesCompleted;
        
        public event AddCustomPropertiesCompletedEventHandler AddCustomPropertiesCompleted;
        
        public event AddIncidentSeverityCompletedEventHandler AddIncidentSeverityCompleted;
        
        public event AddIncidentTypeCompletedEventHandler AddIncidentTypeCompleted;
        
        public event AddIncidentStatusCompletedEventHandler AddIncidentStatusCompleted;
        
        public event AddIncidentPriorityCompletedEventHandler AddIncidentPriorityCompleted;
        
        public event AddIncidentResolutionCompletedEventHandler AddIncidentResolutionCompleted;
        
        public event AddIncidentCompletedEventHandler AddIncidentCompleted;
        
        public event RetrieveServerDateTimeCompletedEventHandler RetrieveServerDateTimeCompleted;
        
        public event AuthenticateCompletedEventHandler AuthenticateCompleted;
        
        public event DisconnectCompletedEventHandler DisconnectCompleted;
        
        public event RetrieveProjectListCompletedEventHandler RetrieveProjectListCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/ConnectToProject", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ConnectToProject(int projectId) {
            object[] results = this.Invoke("ConnectToProject", new object[] {
                        projectId});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginConnectToProject(int projectId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ConnectToProject", new object[] {
                        projectId}, callback, asyncState);
        }
        
        public bool EndConnectToProject(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void ConnectToProjectAsync(int projectId) {
            this.ConnectToProjectAsync(projectId, null);
        }
        
        public void ConnectToProjectAsync(int projectId, object userState) {
            if ((this.ConnectToProjectOperationCompleted == null)) {
                this.ConnectToProjectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConnectToProjectOperationCompleted);
            }
            this.InvokeAsync("ConnectToProject", new object[] {
                        projectId}, this.ConnectToProjectOperationCompleted, userState);
        }
        
        private void OnConnectToProjectOperationCompleted(object arg) {
            if ((this.ConnectToProjectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConnectToProjectCompleted(this, new ConnectToProjectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/CreateProject", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CreateProject(string name, string description, string url) {
            object[] results = this.Invoke("CreateProject", new object[] {
                        name,
                        description,
                        url});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginCreateProject(string name, string description, string url, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateProject", new object[] {
                        name,
                        description,
                        url}, callback, asyncState);
        }
        
        public int EndCreateProject(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void CreateProjectAsync(string name, string description, string url) {
            this.CreateProjectAsync(name, description, url, null);
        }
        
        public void CreateProjectAsync(string name, string description, string url, object userState) {
            if ((this.CreateProjectOperationCompleted == null)) {
                this.CreateProjectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateProjectOperationCompleted);
            }
            this.InvokeAsync("CreateProject", new object[] {
                        name,
                        description,
                        url}, this.CreateProjectOperationCompleted, userState);
        }
        
        private void OnCreateProjectOperationCompleted(object arg) {
            if ((this.CreateProjectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateProjectCompleted(this, new CreateProjectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddUser", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddUser(string firstName, string middleInitial, string lastName, string userName, string emailAddress, string password, bool isAdmin, bool isActive, int projectRoleId) {
            object[] results = this.Invoke("AddUser", new object[] {
                        firstName,
                        middleInitial,
                        lastName,
                        userName,
                        emailAddress,
                        password,
                        isAdmin,
                        isActive,
                        projectRoleId});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddUser(string firstName, string middleInitial, string lastName, string userName, string emailAddress, string password, bool isAdmin, bool isActive, int projectRoleId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddUser", new object[] {
                        firstName,
                        middleInitial,
                        lastName,
                        userName,
                        emailAddress,
                        password,
                        isAdmin,
                        isActive,
                        projectRoleId}, callback, asyncState);
        }
        
        public int EndAddUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddUserAsync(string firstName, string middleInitial, string lastName, string userName, string emailAddress, string password, bool isAdmin, bool isActive, int projectRoleId) {
            this.AddUserAsync(firstName, middleInitial, lastName, userName, emailAddress, password, isAdmin, isActive, projectRoleId, null);
        }
        
        public void AddUserAsync(string firstName, string middleInitial, string lastName, string userName, string emailAddress, string password, bool isAdmin, bool isActive, int projectRoleId, object userState) {
            if ((this.AddUserOperationCompleted == null)) {
                this.AddUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddUserOperationCompleted);
            }
            this.InvokeAsync("AddUser", new object[] {
                        firstName,
                        middleInitial,
                        lastName,
                        userName,
                        emailAddress,
                        password,
                        isAdmin,
                        isActive,
                        projectRoleId}, this.AddUserOperationCompleted, userState);
        }
        
        private void OnAddUserOperationCompleted(object arg) {
            if ((this.AddUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddUserCompleted(this, new AddUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddRequirementTestCoverage", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddRequirementTestCoverage(int requirementId, int testCaseId) {
            this.Invoke("AddRequirementTestCoverage", new object[] {
                        requirementId,
                        testCaseId});
        }
        
        public System.IAsyncResult BeginAddRequirementTestCoverage(int requirementId, int testCaseId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddRequirementTestCoverage", new object[] {
                        requirementId,
                        testCaseId}, callback, asyncState);
        }
        
        public void EndAddRequirementTestCoverage(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void AddRequirementTestCoverageAsync(int requirementId, int testCaseId) {
            this.AddRequirementTestCoverageAsync(requirementId, testCaseId, null);
        }
        
        public void AddRequirementTestCoverageAsync(int requirementId, int testCaseId, object userState) {
            if ((this.AddRequirementTestCoverageOperationCompleted == null)) {
                this.AddRequirementTestCoverageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddRequirementTestCoverageOperationCompleted);
            }
            this.InvokeAsync("AddRequirementTestCoverage", new object[] {
                        requirementId,
                        testCaseId}, this.AddRequirementTestCoverageOperationCompleted, userState);
        }
        
        private void OnAddRequirementTestCoverageOperationCompleted(object arg) {
            if ((this.AddRequirementTestCoverageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddRequirementTestCoverageCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/RemoveRequirementTestCoverage", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RemoveRequirementTestCoverage(int requirementId, int testCaseId) {
            this.Invoke("RemoveRequirementTestCoverage", new object[] {
                        requirementId,
                        testCaseId});
        }
        
        public System.IAsyncResult BeginRemoveRequirementTestCoverage(int requirementId, int testCaseId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveRequirementTestCoverage", new object[] {
                        requirementId,
                        testCaseId}, callback, asyncState);
        }
        
        public void EndRemoveRequirementTestCoverage(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void RemoveRequirementTestCoverageAsync(int requirementId, int testCaseId) {
            this.RemoveRequirementTestCoverageAsync(requirementId, testCaseId, null);
        }
        
        public void RemoveRequirementTestCoverageAsync(int requirementId, int testCaseId, object userState) {
            if ((this.RemoveRequirementTestCoverageOperationCompleted == null)) {
                this.RemoveRequirementTestCoverageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveRequirementTestCoverageOperationCompleted);
            }
            this.InvokeAsync("RemoveRequirementTestCoverage", new object[] {
                        requirementId,
                        testCaseId}, this.RemoveRequirementTestCoverageOperationCompleted, userState);
        }
        
        private void OnRemoveRequirementTestCoverageOperationCompleted(object arg) {
            if ((this.RemoveRequirementTestCoverageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveRequirementTestCoverageCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddRequirement", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddRequirement(int releaseId, int statusId, int importanceId, string requirementName, string requirementDescription, int indentPosition, int authorUserId) {
            object[] results = this.Invoke("AddRequirement", new object[] {
                        releaseId,
                        statusId,
                        importanceId,
                        requirementName,
                        requirementDescription,
                        indentPosition,
                        authorUserId});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddRequirement(int releaseId, int statusId, int importanceId, string requirementName, string requirementDescription, int indentPosition, int authorUserId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddRequirement", new object[] {
                        releaseId,
                        statusId,
                        importanceId,
                        requirementName,
                        requirementDescription,
                        indentPosition,
                        authorUserId}, callback, asyncState);
        }
        
        public int EndAddRequirement(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddRequirementAsync(int releaseId, int statusId, int importanceId, string requirementName, string requirementDescription, int indentPosition, int authorUserId) {
            this.AddRequirementAsync(releaseId, statusId, importanceId, requirementName, requirementDescription, indentPosition, authorUserId, null);
        }
        
        public void AddRequirementAsync(int releaseId, int statusId, int importanceId, string requirementName, string requirementDescription, int indentPosition, int authorUserId, object userState) {
            if ((this.AddRequirementOperationCompleted == null)) {
                this.AddRequirementOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddRequirementOperationCompleted);
            }
            this.InvokeAsync("AddRequirement", new object[] {
                        releaseId,
                        statusId,
                        importanceId,
                        requirementName,
                        requirementDescription,
                        indentPosition,
                        authorUserId}, this.AddRequirementOperationCompleted, userState);
        }
        
        private void OnAddRequirementOperationCompleted(object arg) {
            if ((this.AddRequirementCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddRequirementCompleted(this, new AddRequirementCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/RetrieveIncidentPriorities", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public IncidentData RetrieveIncidentPriorities() {
            object[] results = this.Invoke("RetrieveIncidentPriorities", new object[0]);
            return ((IncidentData)(results[0]));
        }
        
        public System.IAsyncResult BeginRetrieveIncidentPriorities(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveIncidentPriorities", new object[0], callback, asyncState);
        }
        
        public IncidentData EndRetrieveIncidentPriorities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((IncidentData)(results[0]));
        }
        
        public void RetrieveIncidentPrioritiesAsync() {
            this.RetrieveIncidentPrioritiesAsync(null);
        }
        
        public void RetrieveIncidentPrioritiesAsync(object userState) {
            if ((this.RetrieveIncidentPrioritiesOperationCompleted == null)) {
                this.RetrieveIncidentPrioritiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveIncidentPrioritiesOperationCompleted);
            }
            this.InvokeAsync("RetrieveIncidentPriorities", new object[0], this.RetrieveIncidentPrioritiesOperationCompleted, userState);
        }
        
        private void OnRetrieveIncidentPrioritiesOperationCompleted(object arg) {
            if ((this.RetrieveIncidentPrioritiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveIncidentPrioritiesCompleted(this, new RetrieveIncidentPrioritiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/RetrieveIncidentSeverities", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public IncidentData RetrieveIncidentSeverities() {
            object[] results = this.Invoke("RetrieveIncidentSeverities", new object[0]);
            return ((IncidentData)(results[0]));
        }
        
        public System.IAsyncResult BeginRetrieveIncidentSeverities(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveIncidentSeverities", new object[0], callback, asyncState);
        }
        
        public IncidentData EndRetrieveIncidentSeverities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((IncidentData)(results[0]));
        }
        
        public void RetrieveIncidentSeveritiesAsync() {
            this.RetrieveIncidentSeveritiesAsync(null);
        }
        
        public void RetrieveIncidentSeveritiesAsync(object userState) {
            if ((this.RetrieveIncidentSeveritiesOperationCompleted == null)) {
                this.RetrieveIncidentSeveritiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveIncidentSeveritiesOperationCompleted);
            }
            this.InvokeAsync("RetrieveIncidentSeverities", new object[0], this.RetrieveIncidentSeveritiesOperationCompleted, userState);
        }
        
        private void OnRetrieveIncidentSeveritiesOperationCompleted(object arg) {
            if ((this.RetrieveIncidentSeveritiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveIncidentSeveritiesCompleted(this, new RetrieveIncidentSeveritiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/RetrieveIncidentTypes", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public IncidentData RetrieveIncidentTypes() {
            object[] results = this.Invoke("RetrieveIncidentTypes", new object[0]);
            return ((IncidentData)(results[0]));
        }
        
        public System.IAsyncResult BeginRetrieveIncidentTypes(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveIncidentTypes", new object[0], callback, asyncState);
        }
        
        public IncidentData EndRetrieveIncidentTypes(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((IncidentData)(results[0]));
        }
        
        public void RetrieveIncidentTypesAsync() {
            this.RetrieveIncidentTypesAsync(null);
        }
        
        public void RetrieveIncidentTypesAsync(object userState) {
            if ((this.RetrieveIncidentTypesOperationCompleted == null)) {
                this.RetrieveIncidentTypesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveIncidentTypesOperationCompleted);
            }
            this.InvokeAsync("RetrieveIncidentTypes", new object[0], this.RetrieveIncidentTypesOperationCompleted, userState);
        }
        
        private void OnRetrieveIncidentTypesOperationCompleted(object arg) {
            if ((this.RetrieveIncidentTypesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveIncidentTypesCompleted(this, new RetrieveIncidentTypesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/RetrieveIncidentStatuses", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public IncidentData RetrieveIncidentStatuses() {
            object[] results = this.Invoke("RetrieveIncidentStatuses", new object[0]);
            return ((IncidentData)(results[0]));
        }
        
        public System.IAsyncResult BeginRetrieveIncidentStatuses(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveIncidentStatuses", new object[0], callback, asyncState);
        }
        
        public IncidentData EndRetrieveIncidentStatuses(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((IncidentData)(results[0]));
        }
        
        public void RetrieveIncidentStatusesAsync() {
            this.RetrieveIncidentStatusesAsync(null);
        }
        
        public void RetrieveIncidentStatusesAsync(object userState) {
            if ((this.RetrieveIncidentStatusesOperationCompleted == null)) {
                this.RetrieveIncidentStatusesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveIncidentStatusesOperationCompleted);
            }
            this.InvokeAsync("RetrieveIncidentStatuses", new object[0], this.RetrieveIncidentStatusesOperationCompleted, userState);
        }
        
        private void OnRetrieveIncidentStatusesOperationCompleted(object arg) {
            if ((this.RetrieveIncidentStatusesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveIncidentStatusesCompleted(this, new RetrieveIncidentStatusesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/RetrieveNewIncidents", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public IncidentData RetrieveNewIncidents(System.DateTime startDate) {
            object[] results = this.Invoke("RetrieveNewIncidents", new object[] {
                        startDate});
            return ((IncidentData)(results[0]));
        }
        
        public System.IAsyncResult BeginRetrieveNewIncidents(System.DateTime startDate, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveNewIncidents", new object[] {
                        startDate}, callback, asyncState);
        }
        
        public IncidentData EndRetrieveNewIncidents(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((IncidentData)(results[0]));
        }
        
        public void RetrieveNewIncidentsAsync(System.DateTime startDate) {
            this.RetrieveNewIncidentsAsync(startDate, null);
        }
        
        public void RetrieveNewIncidentsAsync(System.DateTime startDate, object userState) {
            if ((this.RetrieveNewIncidentsOperationCompleted == null)) {
                this.RetrieveNewIncidentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveNewIncidentsOperationCompleted);
            }
            this.InvokeAsync("RetrieveNewIncidents", new object[] {
                        startDate}, this.RetrieveNewIncidentsOperationCompleted, userState);
        }
        
        private void OnRetrieveNewIncidentsOperationCompleted(object arg) {
            if ((this.RetrieveNewIncidentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveNewIncidentsCompleted(this, new RetrieveNewIncidentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/RetrieveIncidentById", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public IncidentData RetrieveIncidentById(int incidentId) {
            object[] results = this.Invoke("RetrieveIncidentById", new object[] {
                        incidentId});
            return ((IncidentData)(results[0]));
        }
        
        public System.IAsyncResult BeginRetrieveIncidentById(int incidentId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveIncidentById", new object[] {
                        incidentId}, callback, asyncState);
        }
        
        public IncidentData EndRetrieveIncidentById(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((IncidentData)(results[0]));
        }
        
        public void RetrieveIncidentByIdAsync(int incidentId) {
            this.RetrieveIncidentByIdAsync(incidentId, null);
        }
        
        public void RetrieveIncidentByIdAsync(int incidentId, object userState) {
            if ((this.RetrieveIncidentByIdOperationCompleted == null)) {
                this.RetrieveIncidentByIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveIncidentByIdOperationCompleted);
            }
            this.InvokeAsync("RetrieveIncidentById", new object[] {
                        incidentId}, this.RetrieveIncidentByIdOperationCompleted, userState);
        }
        
        private void OnRetrieveIncidentByIdOperationCompleted(object arg) {
            if ((this.RetrieveIncidentByIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveIncidentByIdCompleted(this, new RetrieveIncidentByIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/UpdateIncident", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateIncident(IncidentData incidentDataSet) {
            this.Invoke("UpdateIncident", new object[] {
                        incidentDataSet});
        }
        
        public System.IAsyncResult BeginUpdateIncident(IncidentData incidentDataSet, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateIncident", new object[] {
                        incidentDataSet}, callback, asyncState);
        }
        
        public void EndUpdateIncident(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void UpdateIncidentAsync(IncidentData incidentDataSet) {
            this.UpdateIncidentAsync(incidentDataSet, null);
        }
        
        public void UpdateIncidentAsync(IncidentData incidentDataSet, object userState) {
            if ((this.UpdateIncidentOperationCompleted == null)) {
                this.UpdateIncidentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateIncidentOperationCompleted);
            }
            this.InvokeAsync("UpdateIncident", new object[] {
                        incidentDataSet}, this.UpdateIncidentOperationCompleted, userState);
        }
        
        private void OnUpdateIncidentOperationCompleted(object arg) {
            if ((this.UpdateIncidentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateIncidentCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/UpdateRequirement", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateRequirement(int requirementId, int statusId, int importanceId, string requirementName, int authorUserId) {
            this.Invoke("UpdateRequirement", new object[] {
                        requirementId,
                        statusId,
                        importanceId,
                        requirementName,
                        authorUserId});
        }
        
        public System.IAsyncResult BeginUpdateRequirement(int requirementId, int statusId, int importanceId, string requirementName, int authorUserId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateRequirement", new object[] {
                        requirementId,
                        statusId,
                        importanceId,
                        requirementName,
                        authorUserId}, callback, asyncState);
        }
        
        public void EndUpdateRequirement(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void UpdateRequirementAsync(int requirementId, int statusId, int importanceId, string requirementName, int authorUserId) {
            this.UpdateRequirementAsync(requirementId, statusId, importanceId, requirementName, authorUserId, null);
        }
        
        public void UpdateRequirementAsync(int requirementId, int statusId, int importanceId, string requirementName, int authorUserId, object userState) {
            if ((this.UpdateRequirementOperationCompleted == null)) {
                this.UpdateRequirementOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateRequirementOperationCompleted);
            }
            this.InvokeAsync("UpdateRequirement", new object[] {
                        requirementId,
                        statusId,
                        importanceId,
                        requirementName,
                        authorUserId}, this.UpdateRequirementOperationCompleted, userState);
        }
        
        private void OnUpdateRequirementOperationCompleted(object arg) {
            if ((this.UpdateRequirementCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateRequirementCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/UpdateTestCase", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateTestCase(int testCaseId, string testCaseName, int authorUserId, int ownerUserId) {
            this.Invoke("UpdateTestCase", new object[] {
                        testCaseId,
                        testCaseName,
                        authorUserId,
                        ownerUserId});
        }
        
        public System.IAsyncResult BeginUpdateTestCase(int testCaseId, string testCaseName, int authorUserId, int ownerUserId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateTestCase", new object[] {
                        testCaseId,
                        testCaseName,
                        authorUserId,
                        ownerUserId}, callback, asyncState);
        }
        
        public void EndUpdateTestCase(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void UpdateTestCaseAsync(int testCaseId, string testCaseName, int authorUserId, int ownerUserId) {
            this.UpdateTestCaseAsync(testCaseId, testCaseName, authorUserId, ownerUserId, null);
        }
        
        public void UpdateTestCaseAsync(int testCaseId, string testCaseName, int authorUserId, int ownerUserId, object userState) {
            if ((this.UpdateTestCaseOperationCompleted == null)) {
                this.UpdateTestCaseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateTestCaseOperationCompleted);
            }
            this.InvokeAsync("UpdateTestCase", new object[] {
                        testCaseId,
                        testCaseName,
                        authorUserId,
                        ownerUserId}, this.UpdateTestCaseOperationCompleted, userState);
        }
        
        private void OnUpdateTestCaseOperationCompleted(object arg) {
            if ((this.UpdateTestCaseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateTestCaseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddRequirement2", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddRequirement2(int releaseId, int statusId, int importanceId, string requirementName, string requirementDescription, int parentRequirementId, int authorUserId) {
            object[] results = this.Invoke("AddRequirement2", new object[] {
                        releaseId,
                        statusId,
                        importanceId,
                        requirementName,
                        requirementDescription,
                        parentRequirementId,
                        authorUserId});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddRequirement2(int releaseId, int statusId, int importanceId, string requirementName, string requirementDescription, int parentRequirementId, int authorUserId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddRequirement2", new object[] {
                        releaseId,
                        statusId,
                        importanceId,
                        requirementName,
                        requirementDescription,
                        parentRequirementId,
                        authorUserId}, callback, asyncState);
        }
        
        public int EndAddRequirement2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddRequirement2Async(int releaseId, int statusId, int importanceId, string requirementName, string requirementDescription, int parentRequirementId, int authorUserId) {
            this.AddRequirement2Async(releaseId, statusId, importanceId, requirementName, requirementDescription, parentRequirementId, authorUserId, null);
        }
        
        public void AddRequirement2Async(int releaseId, int statusId, int importanceId, string requirementName, string requirementDescription, int parentRequirementId, int authorUserId, object userState) {
            if ((this.AddRequirement2OperationCompleted == null)) {
                this.AddRequirement2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddRequirement2OperationCompleted);
            }
            this.InvokeAsync("AddRequirement2", new object[] {
                        releaseId,
                        statusId,
                        importanceId,
                        requirementName,
                        requirementDescription,
                        parentRequirementId,
                        authorUserId}, this.AddRequirement2OperationCompleted, userState);
        }
        
        private void OnAddRequirement2OperationCompleted(object arg) {
            if ((this.AddRequirement2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddRequirement2Completed(this, new AddRequirement2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddTestFolder", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddTestFolder(string folderName, string folderDescription, int parentTestFolderId, int authorUserId, int ownerUserId, int priorityId) {
            object[] results = this.Invoke("AddTestFolder", new object[] {
                        folderName,
                        folderDescription,
                        parentTestFolderId,
                        authorUserId,
                        ownerUserId,
                        priorityId});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddTestFolder(string folderName, string folderDescription, int parentTestFolderId, int authorUserId, int ownerUserId, int priorityId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddTestFolder", new object[] {
                        folderName,
                        folderDescription,
                        parentTestFolderId,
                        authorUserId,
                        ownerUserId,
                        priorityId}, callback, asyncState);
        }
        
        public int EndAddTestFolder(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddTestFolderAsync(string folderName, string folderDescription, int parentTestFolderId, int authorUserId, int ownerUserId, int priorityId) {
            this.AddTestFolderAsync(folderName, folderDescription, parentTestFolderId, authorUserId, ownerUserId, priorityId, null);
        }
        
        public void AddTestFolderAsync(string folderName, string folderDescription, int parentTestFolderId, int authorUserId, int ownerUserId, int priorityId, object userState) {
            if ((this.AddTestFolderOperationCompleted == null)) {
                this.AddTestFolderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTestFolderOperationCompleted);
            }
            this.InvokeAsync("AddTestFolder", new object[] {
                        folderName,
                        folderDescription,
                        parentTestFolderId,
                        authorUserId,
                        ownerUserId,
                        priorityId}, this.AddTestFolderOperationCompleted, userState);
        }
        
        private void OnAddTestFolderOperationCompleted(object arg) {
            if ((this.AddTestFolderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddTestFolderCompleted(this, new AddTestFolderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/CreateTestRun", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TestRunData CreateTestRun(int testCaseId) {
            object[] results = this.Invoke("CreateTestRun", new object[] {
                        testCaseId});
            return ((TestRunData)(results[0]));
        }
        
        public System.IAsyncResult BeginCreateTestRun(int testCaseId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateTestRun", new object[] {
                        testCaseId}, callback, asyncState);
        }
        
        public TestRunData EndCreateTestRun(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((TestRunData)(results[0]));
        }
        
        public void CreateTestRunAsync(int testCaseId) {
            this.CreateTestRunAsync(testCaseId, null);
        }
        
        public void CreateTestRunAsync(int testCaseId, object userState) {
            if ((this.CreateTestRunOperationCompleted == null)) {
                this.CreateTestRunOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateTestRunOperationCompleted);
            }
            this.InvokeAsync("CreateTestRun", new object[] {
                        testCaseId}, this.CreateTestRunOperationCompleted, userState);
        }
        
        private void OnCreateTestRunOperationCompleted(object arg) {
            if ((this.CreateTestRunCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateTestRunCompleted(this, new CreateTestRunCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/SaveTestRun", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TestRunData SaveTestRun(TestRunData testRunDataSet, System.DateTime endDate) {
            object[] results = this.Invoke("SaveTestRun", new object[] {
                        testRunDataSet,
                        endDate});
            return ((TestRunData)(results[0]));
        }
        
        public System.IAsyncResult BeginSaveTestRun(TestRunData testRunDataSet, System.DateTime endDate, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveTestRun", new object[] {
                        testRunDataSet,
                        endDate}, callback, asyncState);
        }
        
        public TestRunData EndSaveTestRun(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((TestRunData)(results[0]));
        }
        
        public void SaveTestRunAsync(TestRunData testRunDataSet, System.DateTime endDate) {
            this.SaveTestRunAsync(testRunDataSet, endDate, null);
        }
        
        public void SaveTestRunAsync(TestRunData testRunDataSet, System.DateTime endDate, object userState) {
            if ((this.SaveTestRunOperationCompleted == null)) {
                this.SaveTestRunOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveTestRunOperationCompleted);
            }
            this.InvokeAsync("SaveTestRun", new object[] {
                        testRunDataSet,
                        endDate}, this.SaveTestRunOperationCompleted, userState);
        }
        
        private void OnSaveTestRunOperationCompleted(object arg) {
            if ((this.SaveTestRunCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveTestRunCompleted(this, new SaveTestRunCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddAttachment", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddAttachment(string filename, string description, int authorId, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] binaryData, int artifactId, int artifactTypeId) {
            object[] results = this.Invoke("AddAttachment", new object[] {
                        filename,
                        description,
                        authorId,
                        binaryData,
                        artifactId,
                        artifactTypeId});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddAttachment(string filename, string description, int authorId, byte[] binaryData, int artifactId, int artifactTypeId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddAttachment", new object[] {
                        filename,
                        description,
                        authorId,
                        binaryData,
                        artifactId,
                        artifactTypeId}, callback, asyncState);
        }
        
        public int EndAddAttachment(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddAttachmentAsync(string filename, string description, int authorId, byte[] binaryData, int artifactId, int artifactTypeId) {
            this.AddAttachmentAsync(filename, description, authorId, binaryData, artifactId, artifactTypeId, null);
        }
        
        public void AddAttachmentAsync(string filename, string description, int authorId, byte[] binaryData, int artifactId, int artifactTypeId, object userState) {
            if ((this.AddAttachmentOperationCompleted == null)) {
                this.AddAttachmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddAttachmentOperationCompleted);
            }
            this.InvokeAsync("AddAttachment", new object[] {
                        filename,
                        description,
                        authorId,
                        binaryData,
                        artifactId,
                        artifactTypeId}, this.AddAttachmentOperationCompleted, userState);
        }
        
        private void OnAddAttachmentOperationCompleted(object arg) {
            if ((this.AddAttachmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddAttachmentCompleted(this, new AddAttachmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddTestSet", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddTestSet(int existingTestSetId, int releaseId, int creatorId, int ownerId, int testSetStatusId, string name, string description, System.DateTime plannedDate, bool isPlannedDateNull) {
            object[] results = this.Invoke("AddTestSet", new object[] {
                        existingTestSetId,
                        releaseId,
                        creatorId,
                        ownerId,
                        testSetStatusId,
                        name,
                        description,
                        plannedDate,
                        isPlannedDateNull});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddTestSet(int existingTestSetId, int releaseId, int creatorId, int ownerId, int testSetStatusId, string name, string description, System.DateTime plannedDate, bool isPlannedDateNull, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddTestSet", new object[] {
                        existingTestSetId,
                        releaseId,
                        creatorId,
                        ownerId,
                        testSetStatusId,
                        name,
                        description,
                        plannedDate,
                        isPlannedDateNull}, callback, asyncState);
        }
        
        public int EndAddTestSet(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddTestSetAsync(int existingTestSetId, int releaseId, int creatorId, int ownerId, int testSetStatusId, string name, string description, System.DateTime plannedDate, bool isPlannedDateNull) {
            this.AddTestSetAsync(existingTestSetId, releaseId, creatorId, ownerId, testSetStatusId, name, description, plannedDate, isPlannedDateNull, null);
        }
        
        public void AddTestSetAsync(int existingTestSetId, int releaseId, int creatorId, int ownerId, int testSetStatusId, string name, string description, System.DateTime plannedDate, bool isPlannedDateNull, object userState) {
            if ((this.AddTestSetOperationCompleted == null)) {
                this.AddTestSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTestSetOperationCompleted);
            }
            this.InvokeAsync("AddTestSet", new object[] {
                        existingTestSetId,
                        releaseId,
                        creatorId,
                        ownerId,
                        testSetStatusId,
                        name,
                        description,
                        plannedDate,
                        isPlannedDateNull}, this.AddTestSetOperationCompleted, userState);
        }
        
        private void OnAddTestSetOperationCompleted(object arg) {
            if ((this.AddTestSetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddTestSetCompleted(this, new AddTestSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddTestSetTestCaseMapping", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddTestSetTestCaseMapping(int testSetId, int testCaseId) {
            this.Invoke("AddTestSetTestCaseMapping", new object[] {
                        testSetId,
                        testCaseId});
        }
        
        public System.IAsyncResult BeginAddTestSetTestCaseMapping(int testSetId, int testCaseId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddTestSetTestCaseMapping", new object[] {
                        testSetId,
                        testCaseId}, callback, asyncState);
        }
        
        public void EndAddTestSetTestCaseMapping(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void AddTestSetTestCaseMappingAsync(int testSetId, int testCaseId) {
            this.AddTestSetTestCaseMappingAsync(testSetId, testCaseId, null);
        }
        
        public void AddTestSetTestCaseMappingAsync(int testSetId, int testCaseId, object userState) {
            if ((this.AddTestSetTestCaseMappingOperationCompleted == null)) {
                this.AddTestSetTestCaseMappingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTestSetTestCaseMappingOperationCompleted);
            }
            this.InvokeAsync("AddTestSetTestCaseMapping", new object[] {
                        testSetId,
                        testCaseId}, this.AddTestSetTestCaseMappingOperationCompleted, userState);
        }
        
        private void OnAddTestSetTestCaseMappingOperationCompleted(object arg) {
            if ((this.AddTestSetTestCaseMappingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddTestSetTestCaseMappingCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddTestCase", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddTestCase(string testCaseName, string testCaseDescription, int parentTestFolderId, int authorUserId, int ownerUserId, bool activeTestCase, int priorityId, int estimatedDuration) {
            object[] results = this.Invoke("AddTestCase", new object[] {
                        testCaseName,
                        testCaseDescription,
                        parentTestFolderId,
                        authorUserId,
                        ownerUserId,
                        activeTestCase,
                        priorityId,
                        estimatedDuration});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddTestCase(string testCaseName, string testCaseDescription, int parentTestFolderId, int authorUserId, int ownerUserId, bool activeTestCase, int priorityId, int estimatedDuration, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddTestCase", new object[] {
                        testCaseName,
                        testCaseDescription,
                        parentTestFolderId,
                        authorUserId,
                        ownerUserId,
                        activeTestCase,
                        priorityId,
                        estimatedDuration}, callback, asyncState);
        }
        
        public int EndAddTestCase(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddTestCaseAsync(string testCaseName, string testCaseDescription, int parentTestFolderId, int authorUserId, int ownerUserId, bool activeTestCase, int priorityId, int estimatedDuration) {
            this.AddTestCaseAsync(testCaseName, testCaseDescription, parentTestFolderId, authorUserId, ownerUserId, activeTestCase, priorityId, estimatedDuration, null);
        }
        
        public void AddTestCaseAsync(string testCaseName, string testCaseDescription, int parentTestFolderId, int authorUserId, int ownerUserId, bool activeTestCase, int priorityId, int estimatedDuration, object userState) {
            if ((this.AddTestCaseOperationCompleted == null)) {
                this.AddTestCaseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTestCaseOperationCompleted);
            }
            this.InvokeAsync("AddTestCase", new object[] {
                        testCaseName,
                        testCaseDescription,
                        parentTestFolderId,
                        authorUserId,
                        ownerUserId,
                        activeTestCase,
                        priorityId,
                        estimatedDuration}, this.AddTestCaseOperationCompleted, userState);
        }
        
        private void OnAddTestCaseOperationCompleted(object arg) {
            if ((this.AddTestCaseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddTestCaseCompleted(this, new AddTestCaseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddTestStep", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddTestStep(int testCaseId, int position, string description, string expectedResult, string sampleData) {
            object[] results = this.Invoke("AddTestStep", new object[] {
                        testCaseId,
                        position,
                        description,
                        expectedResult,
                        sampleData});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddTestStep(int testCaseId, int position, string description, string expectedResult, string sampleData, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddTestStep", new object[] {
                        testCaseId,
                        position,
                        description,
                        expectedResult,
                        sampleData}, callback, asyncState);
        }
        
        public int EndAddTestStep(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddTestStepAsync(int testCaseId, int position, string description, string expectedResult, string sampleData) {
            this.AddTestStepAsync(testCaseId, position, description, expectedResult, sampleData, null);
        }
        
        public void AddTestStepAsync(int testCaseId, int position, string description, string expectedResult, string sampleData, object userState) {
            if ((this.AddTestStepOperationCompleted == null)) {
                this.AddTestStepOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTestStepOperationCompleted);
            }
            this.InvokeAsync("AddTestStep", new object[] {
                        testCaseId,
                        position,
                        description,
                        expectedResult,
                        sampleData}, this.AddTestStepOperationCompleted, userState);
        }
        
        private void OnAddTestStepOperationCompleted(object arg) {
            if ((this.AddTestStepCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddTestStepCompleted(this, new AddTestStepCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/RetrieveDataMappingEntries", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataMappingData RetrieveDataMappingEntries(string collectionName) {
            object[] results = this.Invoke("RetrieveDataMappingEntries", new object[] {
                        collectionName});
            return ((DataMappingData)(results[0]));
        }
        
        public System.IAsyncResult BeginRetrieveDataMappingEntries(string collectionName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveDataMappingEntries", new object[] {
                        collectionName}, callback, asyncState);
        }
        
        public DataMappingData EndRetrieveDataMappingEntries(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DataMappingData)(results[0]));
        }
        
        public void RetrieveDataMappingEntriesAsync(string collectionName) {
            this.RetrieveDataMappingEntriesAsync(collectionName, null);
        }
        
        public void RetrieveDataMappingEntriesAsync(string collectionName, object userState) {
            if ((this.RetrieveDataMappingEntriesOperationCompleted == null)) {
                this.RetrieveDataMappingEntriesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveDataMappingEntriesOperationCompleted);
            }
            this.InvokeAsync("RetrieveDataMappingEntries", new object[] {
                        collectionName}, this.RetrieveDataMappingEntriesOperationCompleted, userState);
        }
        
        private void OnRetrieveDataMappingEntriesOperationCompleted(object arg) {
            if ((this.RetrieveDataMappingEntriesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveDataMappingEntriesCompleted(this, new RetrieveDataMappingEntriesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/SaveDataMappingEntries", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveDataMappingEntries(string collectionName, DataMappingData mappingDataSet) {
            this.Invoke("SaveDataMappingEntries", new object[] {
                        collectionName,
                        mappingDataSet});
        }
        
        public System.IAsyncResult BeginSaveDataMappingEntries(string collectionName, DataMappingData mappingDataSet, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveDataMappingEntries", new object[] {
                        collectionName,
                        mappingDataSet}, callback, asyncState);
        }
        
        public void EndSaveDataMappingEntries(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SaveDataMappingEntriesAsync(string collectionName, DataMappingData mappingDataSet) {
            this.SaveDataMappingEntriesAsync(collectionName, mappingDataSet, null);
        }
        
        public void SaveDataMappingEntriesAsync(string collectionName, DataMappingData mappingDataSet, object userState) {
            if ((this.SaveDataMappingEntriesOperationCompleted == null)) {
                this.SaveDataMappingEntriesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveDataMappingEntriesOperationCompleted);
            }
            this.InvokeAsync("SaveDataMappingEntries", new object[] {
                        collectionName,
                        mappingDataSet}, this.SaveDataMappingEntriesOperationCompleted, userState);
        }
        
        private void OnSaveDataMappingEntriesOperationCompleted(object arg) {
            if ((this.SaveDataMappingEntriesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveDataMappingEntriesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/RetrieveLastRunDate", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime RetrieveLastRunDate(string dataSyncName) {
            object[] results = this.Invoke("RetrieveLastRunDate", new object[] {
                        dataSyncName});
            return ((System.DateTime)(results[0]));
        }
        
        public System.IAsyncResult BeginRetrieveLastRunDate(string dataSyncName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveLastRunDate", new object[] {
                        dataSyncName}, callback, asyncState);
        }
        
        public System.DateTime EndRetrieveLastRunDate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.DateTime)(results[0]));
        }
        
        public void RetrieveLastRunDateAsync(string dataSyncName) {
            this.RetrieveLastRunDateAsync(dataSyncName, null);
        }
        
        public void RetrieveLastRunDateAsync(string dataSyncName, object userState) {
            if ((this.RetrieveLastRunDateOperationCompleted == null)) {
                this.RetrieveLastRunDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveLastRunDateOperationCompleted);
            }
            this.InvokeAsync("RetrieveLastRunDate", new object[] {
                        dataSyncName}, this.RetrieveLastRunDateOperationCompleted, userState);
        }
        
        private void OnRetrieveLastRunDateOperationCompleted(object arg) {
            if ((this.RetrieveLastRunDateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveLastRunDateCompleted(this, new RetrieveLastRunDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/SaveRunFailure", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveRunFailure(string dataSyncName) {
            this.Invoke("SaveRunFailure", new object[] {
                        dataSyncName});
        }
        
        public System.IAsyncResult BeginSaveRunFailure(string dataSyncName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveRunFailure", new object[] {
                        dataSyncName}, callback, asyncState);
        }
        
        public void EndSaveRunFailure(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SaveRunFailureAsync(string dataSyncName) {
            this.SaveRunFailureAsync(dataSyncName, null);
        }
        
        public void SaveRunFailureAsync(string dataSyncName, object userState) {
            if ((this.SaveRunFailureOperationCompleted == null)) {
                this.SaveRunFailureOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveRunFailureOperationCompleted);
            }
            this.InvokeAsync("SaveRunFailure", new object[] {
                        dataSyncName}, this.SaveRunFailureOperationCompleted, userState);
        }
        
        private void OnSaveRunFailureOperationCompleted(object arg) {
            if ((this.SaveRunFailureCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveRunFailureCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/SaveRunSuccess", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveRunSuccess(string dataSyncName, System.DateTime lastRunDate) {
            this.Invoke("SaveRunSuccess", new object[] {
                        dataSyncName,
                        lastRunDate});
        }
        
        public System.IAsyncResult BeginSaveRunSuccess(string dataSyncName, System.DateTime lastRunDate, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveRunSuccess", new object[] {
                        dataSyncName,
                        lastRunDate}, callback, asyncState);
        }
        
        public void EndSaveRunSuccess(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SaveRunSuccessAsync(string dataSyncName, System.DateTime lastRunDate) {
            this.SaveRunSuccessAsync(dataSyncName, lastRunDate, null);
        }
        
        public void SaveRunSuccessAsync(string dataSyncName, System.DateTime lastRunDate, object userState) {
            if ((this.SaveRunSuccessOperationCompleted == null)) {
                this.SaveRunSuccessOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveRunSuccessOperationCompleted);
            }
            this.InvokeAsync("SaveRunSuccess", new object[] {
                        dataSyncName,
                        lastRunDate}, this.SaveRunSuccessOperationCompleted, userState);
        }
        
        private void OnSaveRunSuccessOperationCompleted(object arg) {
            if ((this.SaveRunSuccessCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveRunSuccessCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/SaveRunWarning", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveRunWarning(string dataSyncName, System.DateTime lastRunDate) {
            this.Invoke("SaveRunWarning", new object[] {
                        dataSyncName,
                        lastRunDate});
        }
        
        public System.IAsyncResult BeginSaveRunWarning(string dataSyncName, System.DateTime lastRunDate, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveRunWarning", new object[] {
                        dataSyncName,
                        lastRunDate}, callback, asyncState);
        }
        
        public void EndSaveRunWarning(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SaveRunWarningAsync(string dataSyncName, System.DateTime lastRunDate) {
            this.SaveRunWarningAsync(dataSyncName, lastRunDate, null);
        }
        
        public void SaveRunWarningAsync(string dataSyncName, System.DateTime lastRunDate, object userState) {
            if ((this.SaveRunWarningOperationCompleted == null)) {
                this.SaveRunWarningOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveRunWarningOperationCompleted);
            }
            this.InvokeAsync("SaveRunWarning", new object[] {
                        dataSyncName,
                        lastRunDate}, this.SaveRunWarningOperationCompleted, userState);
        }
        
        private void OnSaveRunWarningOperationCompleted(object arg) {
            if ((this.SaveRunWarningCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveRunWarningCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/GetWebServerUrl", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetWebServerUrl() {
            object[] results = this.Invoke("GetWebServerUrl", new object[0]);
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetWebServerUrl(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWebServerUrl", new object[0], callback, asyncState);
        }
        
        public string EndGetWebServerUrl(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetWebServerUrlAsync() {
            this.GetWebServerUrlAsync(null);
        }
        
        public void GetWebServerUrlAsync(object userState) {
            if ((this.GetWebServerUrlOperationCompleted == null)) {
                this.GetWebServerUrlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWebServerUrlOperationCompleted);
            }
            this.InvokeAsync("GetWebServerUrl", new object[0], this.GetWebServerUrlOperationCompleted, userState);
        }
        
        private void OnGetWebServerUrlOperationCompleted(object arg) {
            if ((this.GetWebServerUrlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetWebServerUrlCompleted(this, new GetWebServerUrlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/CreateTestCaseParameterToken", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CreateTestCaseParameterToken(string parameterName) {
            object[] results = this.Invoke("CreateTestCaseParameterToken", new object[] {
                        parameterName});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginCreateTestCaseParameterToken(string parameterName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateTestCaseParameterToken", new object[] {
                        parameterName}, callback, asyncState);
        }
        
        public string EndCreateTestCaseParameterToken(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void CreateTestCaseParameterTokenAsync(string parameterName) {
            this.CreateTestCaseParameterTokenAsync(parameterName, null);
        }
        
        public void CreateTestCaseParameterTokenAsync(string parameterName, object userState) {
            if ((this.CreateTestCaseParameterTokenOperationCompleted == null)) {
                this.CreateTestCaseParameterTokenOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateTestCaseParameterTokenOperationCompleted);
            }
            this.InvokeAsync("CreateTestCaseParameterToken", new object[] {
                        parameterName}, this.CreateTestCaseParameterTokenOperationCompleted, userState);
        }
        
        private void OnCreateTestCaseParameterTokenOperationCompleted(object arg) {
            if ((this.CreateTestCaseParameterTokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateTestCaseParameterTokenCompleted(this, new CreateTestCaseParameterTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddTestCaseParameter", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddTestCaseParameter(int testCaseId, string name, string defaultValue) {
            object[] results = this.Invoke("AddTestCaseParameter", new object[] {
                        testCaseId,
                        name,
                        defaultValue});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddTestCaseParameter(int testCaseId, string name, string defaultValue, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddTestCaseParameter", new object[] {
                        testCaseId,
                        name,
                        defaultValue}, callback, asyncState);
        }
        
        public int EndAddTestCaseParameter(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddTestCaseParameterAsync(int testCaseId, string name, string defaultValue) {
            this.AddTestCaseParameterAsync(testCaseId, name, defaultValue, null);
        }
        
        public void AddTestCaseParameterAsync(int testCaseId, string name, string defaultValue, object userState) {
            if ((this.AddTestCaseParameterOperationCompleted == null)) {
                this.AddTestCaseParameterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTestCaseParameterOperationCompleted);
            }
            this.InvokeAsync("AddTestCaseParameter", new object[] {
                        testCaseId,
                        name,
                        defaultValue}, this.AddTestCaseParameterOperationCompleted, userState);
        }
        
        private void OnAddTestCaseParameterOperationCompleted(object arg) {
            if ((this.AddTestCaseParameterCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddTestCaseParameterCompleted(this, new AddTestCaseParameterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/SaveProjectCustomPropertiesProperties", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveProjectCustomPropertiesProperties(CustomPropertyData customPropertyDataSet) {
            this.Invoke("SaveProjectCustomPropertiesProperties", new object[] {
                        customPropertyDataSet});
        }
        
        public System.IAsyncResult BeginSaveProjectCustomPropertiesProperties(CustomPropertyData customPropertyDataSet, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveProjectCustomPropertiesProperties", new object[] {
                        customPropertyDataSet}, callback, asyncState);
        }
        
        public void EndSaveProjectCustomPropertiesProperties(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SaveProjectCustomPropertiesPropertiesAsync(CustomPropertyData customPropertyDataSet) {
            this.SaveProjectCustomPropertiesPropertiesAsync(customPropertyDataSet, null);
        }
        
        public void SaveProjectCustomPropertiesPropertiesAsync(CustomPropertyData customPropertyDataSet, object userState) {
            if ((this.SaveProjectCustomPropertiesPropertiesOperationCompleted == null)) {
                this.SaveProjectCustomPropertiesPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveProjectCustomPropertiesPropertiesOperationCompleted);
            }
            this.InvokeAsync("SaveProjectCustomPropertiesProperties", new object[] {
                        customPropertyDataSet}, this.SaveProjectCustomPropertiesPropertiesOperationCompleted, userState);
        }
        
        private void OnSaveProjectCustomPropertiesPropertiesOperationCompleted(object arg) {
            if ((this.SaveProjectCustomPropertiesPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveProjectCustomPropertiesPropertiesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddTestStepLink", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddTestStepLink(int testCaseId, int position, int linkedTestCaseId, SoapCollectionEntry[] parameters) {
            object[] results = this.Invoke("AddTestStepLink", new object[] {
                        testCaseId,
                        position,
                        linkedTestCaseId,
                        parameters});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddTestStepLink(int testCaseId, int position, int linkedTestCaseId, SoapCollectionEntry[] parameters, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddTestStepLink", new object[] {
                        testCaseId,
                        position,
                        linkedTestCaseId,
                        parameters}, callback, asyncState);
        }
        
        public int EndAddTestStepLink(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddTestStepLinkAsync(int testCaseId, int position, int linkedTestCaseId, SoapCollectionEntry[] parameters) {
            this.AddTestStepLinkAsync(testCaseId, position, linkedTestCaseId, parameters, null);
        }
        
        public void AddTestStepLinkAsync(int testCaseId, int position, int linkedTestCaseId, SoapCollectionEntry[] parameters, object userState) {
            if ((this.AddTestStepLinkOperationCompleted == null)) {
                this.AddTestStepLinkOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTestStepLinkOperationCompleted);
            }
            this.InvokeAsync("AddTestStepLink", new object[] {
                        testCaseId,
                        position,
                        linkedTestCaseId,
                        parameters}, this.AddTestStepLinkOperationCompleted, userState);
        }
        
        private void OnAddTestStepLinkOperationCompleted(object arg) {
            if ((this.AddTestStepLinkCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddTestStepLinkCompleted(this, new AddTestStepLinkCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/RetrieveProjectCustomProperties", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CustomPropertyData RetrieveProjectCustomProperties(ArtifactType artifactType, bool returnEmptyRows) {
            object[] results = this.Invoke("RetrieveProjectCustomProperties", new object[] {
                        artifactType,
                        returnEmptyRows});
            return ((CustomPropertyData)(results[0]));
        }
        
        public System.IAsyncResult BeginRetrieveProjectCustomProperties(ArtifactType artifactType, bool returnEmptyRows, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveProjectCustomProperties", new object[] {
                        artifactType,
                        returnEmptyRows}, callback, asyncState);
        }
        
        public CustomPropertyData EndRetrieveProjectCustomProperties(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CustomPropertyData)(results[0]));
        }
        
        public void RetrieveProjectCustomPropertiesAsync(ArtifactType artifactType, bool returnEmptyRows) {
            this.RetrieveProjectCustomPropertiesAsync(artifactType, returnEmptyRows, null);
        }
        
        public void RetrieveProjectCustomPropertiesAsync(ArtifactType artifactType, bool returnEmptyRows, object userState) {
            if ((this.RetrieveProjectCustomPropertiesOperationCompleted == null)) {
                this.RetrieveProjectCustomPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveProjectCustomPropertiesOperationCompleted);
            }
            this.InvokeAsync("RetrieveProjectCustomProperties", new object[] {
                        artifactType,
                        returnEmptyRows}, this.RetrieveProjectCustomPropertiesOperationCompleted, userState);
        }
        
        private void OnRetrieveProjectCustomPropertiesOperationCompleted(object arg) {
            if ((this.RetrieveProjectCustomPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveProjectCustomPropertiesCompleted(this, new RetrieveProjectCustomPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/RetrieveArtifactCustomProperties", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CustomPropertyData RetrieveArtifactCustomProperties(int artifactId, int artifactTypeId) {
            object[] results = this.Invoke("RetrieveArtifactCustomProperties", new object[] {
                        artifactId,
                        artifactTypeId});
            return ((CustomPropertyData)(results[0]));
        }
        
        public System.IAsyncResult BeginRetrieveArtifactCustomProperties(int artifactId, int artifactTypeId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveArtifactCustomProperties", new object[] {
                        artifactId,
                        artifactTypeId}, callback, asyncState);
        }
        
        public CustomPropertyData EndRetrieveArtifactCustomProperties(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CustomPropertyData)(results[0]));
        }
        
        public void RetrieveArtifactCustomPropertiesAsync(int artifactId, int artifactTypeId) {
            this.RetrieveArtifactCustomPropertiesAsync(artifactId, artifactTypeId, null);
        }
        
        public void RetrieveArtifactCustomPropertiesAsync(int artifactId, int artifactTypeId, object userState) {
            if ((this.RetrieveArtifactCustomPropertiesOperationCompleted == null)) {
                this.RetrieveArtifactCustomPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveArtifactCustomPropertiesOperationCompleted);
            }
            this.InvokeAsync("RetrieveArtifactCustomProperties", new object[] {
                        artifactId,
                        artifactTypeId}, this.RetrieveArtifactCustomPropertiesOperationCompleted, userState);
        }
        
        private void OnRetrieveArtifactCustomPropertiesOperationCompleted(object arg) {
            if ((this.RetrieveArtifactCustomPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveArtifactCustomPropertiesCompleted(this, new RetrieveArtifactCustomPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddCustomPropertyValue", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddCustomPropertyValue(int customPropertyId, ArtifactType artifactType, string name, bool active) {
            object[] results = this.Invoke("AddCustomPropertyValue", new object[] {
                        customPropertyId,
                        artifactType,
                        name,
                        active});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddCustomPropertyValue(int customPropertyId, ArtifactType artifactType, string name, bool active, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddCustomPropertyValue", new object[] {
                        customPropertyId,
                        artifactType,
                        name,
                        active}, callback, asyncState);
        }
        
        public int EndAddCustomPropertyValue(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddCustomPropertyValueAsync(int customPropertyId, ArtifactType artifactType, string name, bool active) {
            this.AddCustomPropertyValueAsync(customPropertyId, artifactType, name, active, null);
        }
        
        public void AddCustomPropertyValueAsync(int customPropertyId, ArtifactType artifactType, string name, bool active, object userState) {
            if ((this.AddCustomPropertyValueOperationCompleted == null)) {
                this.AddCustomPropertyValueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddCustomPropertyValueOperationCompleted);
            }
            this.InvokeAsync("AddCustomPropertyValue", new object[] {
                        customPropertyId,
                        artifactType,
                        name,
                        active}, this.AddCustomPropertyValueOperationCompleted, userState);
        }
        
        private void OnAddCustomPropertyValueOperationCompleted(object arg) {
            if ((this.AddCustomPropertyValueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddCustomPropertyValueCompleted(this, new AddCustomPropertyValueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/UpdateArtifactCustomProperties", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateArtifactCustomProperties(CustomPropertyData customPropertyDataSet, int artifactTypeId, int changerId) {
            this.Invoke("UpdateArtifactCustomProperties", new object[] {
                        customPropertyDataSet,
                        artifactTypeId,
                        changerId});
        }
        
        public System.IAsyncResult BeginUpdateArtifactCustomProperties(CustomPropertyData customPropertyDataSet, int artifactTypeId, int changerId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateArtifactCustomProperties", new object[] {
                        customPropertyDataSet,
                        artifactTypeId,
                        changerId}, callback, asyncState);
        }
        
        public void EndUpdateArtifactCustomProperties(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void UpdateArtifactCustomPropertiesAsync(CustomPropertyData customPropertyDataSet, int artifactTypeId, int changerId) {
            this.UpdateArtifactCustomPropertiesAsync(customPropertyDataSet, artifactTypeId, changerId, null);
        }
        
        public void UpdateArtifactCustomPropertiesAsync(CustomPropertyData customPropertyDataSet, int artifactTypeId, int changerId, object userState) {
            if ((this.UpdateArtifactCustomPropertiesOperationCompleted == null)) {
                this.UpdateArtifactCustomPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateArtifactCustomPropertiesOperationCompleted);
            }
            this.InvokeAsync("UpdateArtifactCustomProperties", new object[] {
                        customPropertyDataSet,
                        artifactTypeId,
                        changerId}, this.UpdateArtifactCustomPropertiesOperationCompleted, userState);
        }
        
        private void OnUpdateArtifactCustomPropertiesOperationCompleted(object arg) {
            if ((this.UpdateArtifactCustomPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateArtifactCustomPropertiesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddCustomProperties", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddCustomProperties(int artifactId, int artifactTypeId, string text01, string text02, string text03, string text04, string text05, string text06, string text07, string text08, string text09, string text10, int list01, int list02, int list03, int list04, int list05, int list06, int list07, int list08, int list09, int list10) {
            this.Invoke("AddCustomProperties", new object[] {
                        artifactId,
                        artifactTypeId,
                        text01,
                        text02,
                        text03,
                        text04,
                        text05,
                        text06,
                        text07,
                        text08,
                        text09,
                        text10,
                        list01,
                        list02,
                        list03,
                        list04,
                        list05,
                        list06,
                        list07,
                        list08,
                        list09,
                        list10});
        }
        
        public System.IAsyncResult BeginAddCustomProperties(int artifactId, int artifactTypeId, string text01, string text02, string text03, string text04, string text05, string text06, string text07, string text08, string text09, string text10, int list01, int list02, int list03, int list04, int list05, int list06, int list07, int list08, int list09, int list10, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddCustomProperties", new object[] {
                        artifactId,
                        artifactTypeId,
                        text01,
                        text02,
                        text03,
                        text04,
                        text05,
                        text06,
                        text07,
                        text08,
                        text09,
                        text10,
                        list01,
                        list02,
                        list03,
                        list04,
                        list05,
                        list06,
                        list07,
                        list08,
                        list09,
                        list10}, callback, asyncState);
        }
        
        public void EndAddCustomProperties(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void AddCustomPropertiesAsync(int artifactId, int artifactTypeId, string text01, string text02, string text03, string text04, string text05, string text06, string text07, string text08, string text09, string text10, int list01, int list02, int list03, int list04, int list05, int list06, int list07, int list08, int list09, int list10) {
            this.AddCustomPropertiesAsync(artifactId, artifactTypeId, text01, text02, text03, text04, text05, text06, text07, text08, text09, text10, list01, list02, list03, list04, list05, list06, list07, list08, list09, list10, null);
        }
        
        public void AddCustomPropertiesAsync(int artifactId, int artifactTypeId, string text01, string text02, string text03, string text04, string text05, string text06, string text07, string text08, string text09, string text10, int list01, int list02, int list03, int list04, int list05, int list06, int list07, int list08, int list09, int list10, object userState) {
            if ((this.AddCustomPropertiesOperationCompleted == null)) {
                this.AddCustomPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddCustomPropertiesOperationCompleted);
            }
            this.InvokeAsync("AddCustomProperties", new object[] {
                        artifactId,
                        artifactTypeId,
                        text01,
                        text02,
                        text03,
                        text04,
                        text05,
                        text06,
                        text07,
                        text08,
                        text09,
                        text10,
                        list01,
                        list02,
                        list03,
                        list04,
                        list05,
                        list06,
                        list07,
                        list08,
                        list09,
                        list10}, this.AddCustomPropertiesOperationCompleted, userState);
        }
        
        private void OnAddCustomPropertiesOperationCompleted(object arg) {
            if ((this.AddCustomPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddCustomPropertiesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddIncidentSeverity", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddIncidentSeverity(string name, string colorCode) {
            object[] results = this.Invoke("AddIncidentSeverity", new object[] {
                        name,
                        colorCode});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddIncidentSeverity(string name, string colorCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddIncidentSeverity", new object[] {
                        name,
                        colorCode}, callback, asyncState);
        }
        
        public int EndAddIncidentSeverity(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddIncidentSeverityAsync(string name, string colorCode) {
            this.AddIncidentSeverityAsync(name, colorCode, null);
        }
        
        public void AddIncidentSeverityAsync(string name, string colorCode, object userState) {
            if ((this.AddIncidentSeverityOperationCompleted == null)) {
                this.AddIncidentSeverityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddIncidentSeverityOperationCompleted);
            }
            this.InvokeAsync("AddIncidentSeverity", new object[] {
                        name,
                        colorCode}, this.AddIncidentSeverityOperationCompleted, userState);
        }
        
        private void OnAddIncidentSeverityOperationCompleted(object arg) {
            if ((this.AddIncidentSeverityCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddIncidentSeverityCompleted(this, new AddIncidentSeverityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddIncidentType", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddIncidentType(string name) {
            object[] results = this.Invoke("AddIncidentType", new object[] {
                        name});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddIncidentType(string name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddIncidentType", new object[] {
                        name}, callback, asyncState);
        }
        
        public int EndAddIncidentType(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddIncidentTypeAsync(string name) {
            this.AddIncidentTypeAsync(name, null);
        }
        
        public void AddIncidentTypeAsync(string name, object userState) {
            if ((this.AddIncidentTypeOperationCompleted == null)) {
                this.AddIncidentTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddIncidentTypeOperationCompleted);
            }
            this.InvokeAsync("AddIncidentType", new object[] {
                        name}, this.AddIncidentTypeOperationCompleted, userState);
        }
        
        private void OnAddIncidentTypeOperationCompleted(object arg) {
            if ((this.AddIncidentTypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddIncidentTypeCompleted(this, new AddIncidentTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddIncidentStatus", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddIncidentStatus(string name) {
            object[] results = this.Invoke("AddIncidentStatus", new object[] {
                        name});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddIncidentStatus(string name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddIncidentStatus", new object[] {
                        name}, callback, asyncState);
        }
        
        public int EndAddIncidentStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddIncidentStatusAsync(string name) {
            this.AddIncidentStatusAsync(name, null);
        }
        
        public void AddIncidentStatusAsync(string name, object userState) {
            if ((this.AddIncidentStatusOperationCompleted == null)) {
                this.AddIncidentStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddIncidentStatusOperationCompleted);
            }
            this.InvokeAsync("AddIncidentStatus", new object[] {
                        name}, this.AddIncidentStatusOperationCompleted, userState);
        }
        
        private void OnAddIncidentStatusOperationCompleted(object arg) {
            if ((this.AddIncidentStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddIncidentStatusCompleted(this, new AddIncidentStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddIncidentPriority", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddIncidentPriority(string name, string colorCode) {
            object[] results = this.Invoke("AddIncidentPriority", new object[] {
                        name,
                        colorCode});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddIncidentPriority(string name, string colorCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddIncidentPriority", new object[] {
                        name,
                        colorCode}, callback, asyncState);
        }
        
        public int EndAddIncidentPriority(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddIncidentPriorityAsync(string name, string colorCode) {
            this.AddIncidentPriorityAsync(name, colorCode, null);
        }
        
        public void AddIncidentPriorityAsync(string name, string colorCode, object userState) {
            if ((this.AddIncidentPriorityOperationCompleted == null)) {
                this.AddIncidentPriorityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddIncidentPriorityOperationCompleted);
            }
            this.InvokeAsync("AddIncidentPriority", new object[] {
                        name,
                        colorCode}, this.AddIncidentPriorityOperationCompleted, userState);
        }
        
        private void OnAddIncidentPriorityOperationCompleted(object arg) {
            if ((this.AddIncidentPriorityCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddIncidentPriorityCompleted(this, new AddIncidentPriorityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddIncidentResolution", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddIncidentResolution(int incidentId, string resolution, System.DateTime creationDate, int creatorId) {
            object[] results = this.Invoke("AddIncidentResolution", new object[] {
                        incidentId,
                        resolution,
                        creationDate,
                        creatorId});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddIncidentResolution(int incidentId, string resolution, System.DateTime creationDate, int creatorId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddIncidentResolution", new object[] {
                        incidentId,
                        resolution,
                        creationDate,
                        creatorId}, callback, asyncState);
        }
        
        public int EndAddIncidentResolution(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddIncidentResolutionAsync(int incidentId, string resolution, System.DateTime creationDate, int creatorId) {
            this.AddIncidentResolutionAsync(incidentId, resolution, creationDate, creatorId, null);
        }
        
        public void AddIncidentResolutionAsync(int incidentId, string resolution, System.DateTime creationDate, int creatorId, object userState) {
            if ((this.AddIncidentResolutionOperationCompleted == null)) {
                this.AddIncidentResolutionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddIncidentResolutionOperationCompleted);
            }
            this.InvokeAsync("AddIncidentResolution", new object[] {
                        incidentId,
                        resolution,
                        creationDate,
                        creatorId}, this.AddIncidentResolutionOperationCompleted, userState);
        }
        
        private void OnAddIncidentResolutionOperationCompleted(object arg) {
            if ((this.AddIncidentResolutionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddIncidentResolutionCompleted(this, new AddIncidentResolutionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/AddIncident", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddIncident(int typeId, int priorityId, int severityId, int statusId, string name, string description, int testRunStepId, int detectedByUserId, int ownerUserId, System.DateTime closedDate, bool isClosed) {
            object[] results = this.Invoke("AddIncident", new object[] {
                        typeId,
                        priorityId,
                        severityId,
                        statusId,
                        name,
                        description,
                        testRunStepId,
                        detectedByUserId,
                        ownerUserId,
                        closedDate,
                        isClosed});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddIncident(int typeId, int priorityId, int severityId, int statusId, string name, string description, int testRunStepId, int detectedByUserId, int ownerUserId, System.DateTime closedDate, bool isClosed, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddIncident", new object[] {
                        typeId,
                        priorityId,
                        severityId,
                        statusId,
                        name,
                        description,
                        testRunStepId,
                        detectedByUserId,
                        ownerUserId,
                        closedDate,
                        isClosed}, callback, asyncState);
        }
        
        public int EndAddIncident(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddIncidentAsync(int typeId, int priorityId, int severityId, int statusId, string name, string description, int testRunStepId, int detectedByUserId, int ownerUserId, System.DateTime closedDate, bool isClosed) {
            this.AddIncidentAsync(typeId, priorityId, severityId, statusId, name, description, testRunStepId, detectedByUserId, ownerUserId, closedDate, isClosed, null);
        }
        
        public void AddIncidentAsync(int typeId, int priorityId, int severityId, int statusId, string name, string description, int testRunStepId, int detectedByUserId, int ownerUserId, System.DateTime closedDate, bool isClosed, object userState) {
            if ((this.AddIncidentOperationCompleted == null)) {
                this.AddIncidentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddIncidentOperationCompleted);
            }
            this.InvokeAsync("AddIncident", new object[] {
                        typeId,
                        priorityId,
                        severityId,
                        statusId,
                        name,
                        description,
                        testRunStepId,
                        detectedByUserId,
                        ownerUserId,
                        closedDate,
                        isClosed}, this.AddIncidentOperationCompleted, userState);
        }
        
        private void OnAddIncidentOperationCompleted(object arg) {
            if ((this.AddIncidentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddIncidentCompleted(this, new AddIncidentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/RetrieveServerDateTime", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime RetrieveServerDateTime() {
            object[] results = this.Invoke("RetrieveServerDateTime", new object[0]);
            return ((System.DateTime)(results[0]));
        }
        
        public System.IAsyncResult BeginRetrieveServerDateTime(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveServerDateTime", new object[0], callback, asyncState);
        }
        
        public System.DateTime EndRetrieveServerDateTime(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.DateTime)(results[0]));
        }
        
        public void RetrieveServerDateTimeAsync() {
            this.RetrieveServerDateTimeAsync(null);
        }
        
        public void RetrieveServerDateTimeAsync(object userState) {
            if ((this.RetrieveServerDateTimeOperationCompleted == null)) {
                this.RetrieveServerDateTimeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveServerDateTimeOperationCompleted);
            }
            this.InvokeAsync("RetrieveServerDateTime", new object[0], this.RetrieveServerDateTimeOperationCompleted, userState);
        }
        
        private void OnRetrieveServerDateTimeOperationCompleted(object arg) {
            if ((this.RetrieveServerDateTimeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveServerDateTimeCompleted(this, new RetrieveServerDateTimeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/Authenticate", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool Authenticate(string userName, string password) {
            object[] results = this.Invoke("Authenticate", new object[] {
                        userName,
                        password});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginAuthenticate(string userName, string password, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Authenticate", new object[] {
                        userName,
                        password}, callback, asyncState);
        }
        
        public bool EndAuthenticate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void AuthenticateAsync(string userName, string password) {
            this.AuthenticateAsync(userName, password, null);
        }
        
        public void AuthenticateAsync(string userName, string password, object userState) {
            if ((this.AuthenticateOperationCompleted == null)) {
                this.AuthenticateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAuthenticateOperationCompleted);
            }
            this.InvokeAsync("Authenticate", new object[] {
                        userName,
                        password}, this.AuthenticateOperationCompleted, userState);
        }
        
        private void OnAuthenticateOperationCompleted(object arg) {
            if ((this.AuthenticateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AuthenticateCompleted(this, new AuthenticateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/Disconnect", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Disconnect() {
            this.Invoke("Disconnect", new object[0]);
        }
        
        public System.IAsyncResult BeginDisconnect(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Disconnect", new object[0], callback, asyncState);
        }
        
        public void EndDisconnect(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void DisconnectAsync() {
            this.DisconnectAsync(null);
        }
        
        public void DisconnectAsync(object userState) {
            if ((this.DisconnectOperationCompleted == null)) {
                this.DisconnectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDisconnectOperationCompleted);
            }
            this.InvokeAsync("Disconnect", new object[0], this.DisconnectOperationCompleted, userState);
        }
        
        private void OnDisconnectOperationCompleted(object arg) {
            if ((this.DisconnectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DisconnectCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.branonor.com/ElsaLix/Services/v1.5.2/RetrieveProjectList", RequestNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", ResponseNamespace="http://www.branonor.com/ElsaLix/Services/v1.5.2/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProjectData RetrieveProjectList() {
            object[] results = this.Invoke("RetrieveProjectList", new object[0]);
            return ((ProjectData)(results[0]));
        }
        
        public System.IAsyncResult BeginRetrieveProjectList(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveProjectList", new object[0], callback, asyncState);
        }
        
        public ProjectData EndRetrieveProjectList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ProjectData)(results[0]));
        }
        
        public void RetrieveProjectListAsync() {
            this.RetrieveProjectListAsync(null);
        }
        
        public void RetrieveProjectListAsync(object userState) {
            if ((this.RetrieveProjectListOperationCompleted == null)) {
                this.RetrieveProjectListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveProjectListOperationCompleted);
            }
            this.InvokeAsync("RetrieveProjectList", new object[0], this.RetrieveProjectListOperationCompleted, userState);
        }
        
        private void OnRetrieveProjectListOperationCompleted(object arg) {
            if ((this.RetrieveProjectListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveProjectListCompleted(this, new RetrieveProjectListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}

#pragma warning restore 1591
