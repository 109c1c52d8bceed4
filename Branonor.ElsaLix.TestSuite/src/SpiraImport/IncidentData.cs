namespace Branonor.ElsaLix.TestSuite.SpiraImport {
    using System;
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class IncidentData : global::System.Data.DataSet {
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class IncidentRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text04 {
                get {
                    try {
                        return ((string)(this[this.tableIncident.Text04Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text04\' in table \'Incident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIncident.Text04Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text05 {
                get {
                    try {
                        return ((string)(this[this.tableIncident.Text05Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text05\' in table \'Incident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIncident.Text05Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text06 {
                get {
                    try {
                        return ((string)(this[this.tableIncident.Text06Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text06\' in table \'Incident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIncident.Text06Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text07 {
                get {
                    try {
                        return ((string)(this[this.tableIncident.Text07Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text07\' in table \'Incident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIncident.Text07Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text08 {
                get {
                    try {
                        return ((string)(this[this.tableIncident.Text08Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text08\' in table \'Incident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIncident.Text08Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text09 {
                get {
                    try {
                        return ((string)(this[this.tableIncident.Text09Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text09\' in table \'Incident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIncident.Text09Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text10 {
                get {
                    try {
                        return ((string)(this[this.tableIncident.Text10Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text10\' in table \'Incident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIncident.Text10Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List01 {
                get {
                    try {
                        return ((int)(this[this.tableIncident.List01Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List01\' in table \'Incident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIncident.List01Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List02 {
                get {
                    try {
                        return ((int)(this[this.tableIncident.List02Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List02\' in table \'Incident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIncident.List02Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List03 {
                get {
                    try {
                        return ((int)(this[this.tableIncident.List03Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List03\' in table \'Incident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIncident.List03Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List04 {
                get {
                    try {
                        return ((int)(this[this.tableIncident.List04Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List04\' in table \'Incident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIncident.List04Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List05 {
                get {
                    try {
                        return ((int)(this[this.tableIncident.List05Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List05\' in table \'Incident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIncident.List05Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List06 {
                get {
                    try {
                        return ((int)(this[this.tableIncident.List06Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List06\' in table \'Incident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIncident.List06Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List07 {
                get {
                    try {
                        return ((int)(this[this.tableIncident.List07Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List07\' in table \'Incident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIncident.List07Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List08 {
                get {
                    try {
                        return ((int)(this[this.tableIncident.List08Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List08\' in table \'Incident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIncident.List08Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List09 {
                get {
                    try {
                        return ((int)(this[this.tableIncident.List09Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List09\' in table \'Incident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIncident.List09Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List10 {
                get {
                    try {
                        return ((int)(this[this.tableIncident.List10Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List10\' in table \'Incident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIncident.List10Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPriorityIdNull() {
                return this.IsNull(this.tableIncident.PriorityIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPriorityIdNull() {
                this[this.tableIncident.PriorityIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSeverityIdNull() {
                return this.IsNull(this.tableIncident.SeverityIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSeverityIdNull() {
                this[this.tableIncident.SeverityIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOwnerIdNull() {
                return this.IsNull(this.tableIncident.OwnerIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOwnerIdNull() {
                this[this.tableIncident.OwnerIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTestRunStepIdNull() {
                return this.IsNull(this.tableIncident.TestRunStepIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTestRunStepIdNull() {
                this[this.tableIncident.TestRunStepIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDetectedReleaseIdNull() {
                return this.IsNull(this.tableIncident.DetectedReleaseIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDetectedReleaseIdNull() {
                this[this.tableIncident.DetectedReleaseIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsResolvedReleaseIdNull() {
                return this.IsNull(this.tableIncident.ResolvedReleaseIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetResolvedReleaseIdNull() {
                this[this.tableIncident.ResolvedReleaseIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVerifiedReleaseIdNull() {
                return this.IsNull(this.tableIncident.VerifiedReleaseIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVerifiedReleaseIdNull() {
                this[this.tableIncident.VerifiedReleaseIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStartDateNull() {
                return this.IsNull(this.tableIncident.StartDateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStartDateNull() {
                this[this.tableIncident.StartDateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsClosedDateNull() {
                return this.IsNull(this.tableIncident.ClosedDateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetClosedDateNull() {
                this[this.tableIncident.ClosedDateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsEstimatedEffortNull() {
                return this.IsNull(this.tableIncident.EstimatedEffortColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetEstimatedEffortNull() {
                this[this.tableIncident.EstimatedEffortColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsActualEffortNull() {
                return this.IsNull(this.tableIncident.ActualEffortColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetActualEffortNull() {
                this[this.tableIncident.ActualEffortColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPriorityNameNull() {
                return this.IsNull(this.tableIncident.PriorityNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPriorityNameNull() {
                this[this.tableIncident.PriorityNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSeverityNameNull() {
                return this.IsNull(this.tableIncident.SeverityNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSeverityNameNull() {
                this[this.tableIncident.SeverityNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIncidentStatusNameNull() {
                return this.IsNull(this.tableIncident.IncidentStatusNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIncidentStatusNameNull() {
                this[this.tableIncident.IncidentStatusNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIncidentTypeNameNull() {
                return this.IsNull(this.tableIncident.IncidentTypeNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIncidentTypeNameNull() {
                this[this.tableIncident.IncidentTypeNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOpenerNameNull() {
                return this.IsNull(this.tableIncident.OpenerNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOpenerNameNull() {
                this[this.tableIncident.OpenerNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOwnerNameNull() {
                return this.IsNull(this.tableIncident.OwnerNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOwnerNameNull() {
                this[this.tableIncident.OwnerNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsProjectNameNull() {
                return this.IsNull(this.tableIncident.ProjectNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetProjectNameNull() {
                this[this.tableIncident.ProjectNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDetectedReleaseVersionNumberNull() {
                return this.IsNull(this.tableIncident.DetectedReleaseVersionNumberColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDetectedReleaseVersionNumberNull() {
                this[this.tableIncident.DetectedReleaseVersionNumberColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsResolvedReleaseVersionNumberNull() {
                return this.IsNull(this.tableIncident.ResolvedReleaseVersionNumberColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetResolvedReleaseVersionNumberNull() {
                this[this.tableIncident.ResolvedReleaseVersionNumberColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVerifiedReleaseVersionNumberNull() {
                return this.IsNull(this.tableIncident.VerifiedReleaseVersionNumberColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVerifiedReleaseVersionNumberNull() {
                this[this.tableIncident.VerifiedReleaseVersionNumberColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPriorityColorNull() {
                return this.IsNull(this.tableIncident.PriorityColorColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPriorityColorNull() {
                this[this.tableIncident.PriorityColorColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSeverityColorNull() {
                return this.IsNull(this.tableIncident.SeverityColorColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSeverityColorNull() {
                this[this.tableIncident.SeverityColorColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIncidentStatusOpenStatusYnNull() {
                return this.IsNull(this.tableIncident.IncidentStatusOpenStatusYnColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIncidentStatusOpenStatusYnNull() {
                this[this.tableIncident.IncidentStatusOpenStatusYnColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText01Null() {
                return this.IsNull(this.tableIncident.Text01Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText01Null() {
                this[this.tableIncident.Text01Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText02Null() {
                return this.IsNull(this.tableIncident.Text02Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText02Null() {
                this[this.tableIncident.Text02Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText03Null() {
                return this.IsNull(this.tableIncident.Text03Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText03Null() {
                this[this.tableIncident.Text03Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText04Null() {
                return this.IsNull(this.tableIncident.Text04Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText04Null() {
                this[this.tableIncident.Text04Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText05Null() {
                return this.IsNull(this.tableIncident.Text05Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText05Null() {
                this[this.tableIncident.Text05Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText06Null() {
                return this.IsNull(this.tableIncident.Text06Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText06Null() {
                this[this.tableIncident.Text06Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText07Null() {
                return this.IsNull(this.tableIncident.Text07Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText07Null() {
                this[this.tableIncident.Text07Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText08Null() {
                return this.IsNull(this.tableIncident.Text08Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText08Null() {
                this[this.tableIncident.Text08Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText09Null() {
                return this.IsNull(this.tableIncident.Text09Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText09Null() {
                this[this.tableIncident.Text09Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText10Null() {
                return this.IsNull(this.tableIncident.Text10Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText10Null() {
                this[this.tableIncident.Text10Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList01Null() {
                return this.IsNull(this.tableIncident.List01Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList01Null() {
                this[this.tableIncident.List01Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList02Null() {
                return this.IsNull(this.tableIncident.List02Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList02Null() {
                this[this.tableIncident.List02Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList03Null() {
                return this.IsNull(this.tableIncident.List03Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList03Null() {
                this[this.tableIncident.List03Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList04Null() {
                return this.IsNull(this.tableIncident.List04Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList04Null() {
                this[this.tableIncident.List04Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList05Null() {
                return this.IsNull(this.tableIncident.List05Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList05Null() {
                this[this.tableIncident.List05Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList06Null() {
                return this.IsNull(this.tableIncident.List06Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList06Null() {
                this[this.tableIncident.List06Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList07Null() {
                return this.IsNull(this.tableIncident.List07Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList07Null() {
                this[this.tableIncident.List07Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList08Null() {
                return this.IsNull(this.tableIncident.List08Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList08Null() {
                this[this.tableIncident.List08Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList09Null() {
                return this.IsNull(this.tableIncident.List09Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList09Null() {
                this[this.tableIncident.List09Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList10Null() {
                return this.IsNull(this.tableIncident.List10Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList10Null() {
                this[this.tableIncident.List10Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public IncidentResolutionRow[] GetIncidentResolutionRows() {
                if ((this.Table.ChildRelations["fkIncidentIncidentResolution"] == null)) {
                    return new IncidentResolutionRow[0];
                }
                else {
                    return ((IncidentResolutionRow[])(base.GetChildRows(this.Table.ChildRelations["fkIncidentIncidentResolution"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public IncidentPriorityRow[] GetIncidentPriorityRows() {
                if ((this.Table.ChildRelations["fkIncidentPriority"] == null)) {
                    return new IncidentPriorityRow[0];
                }
                else {
                    return ((IncidentPriorityRow[])(base.GetChildRows(this.Table.ChildRelations["fkIncidentPriority"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public IncidentSeverityRow[] GetIncidentSeverityRows() {
                if ((this.Table.ChildRelations["fkIncidentSeverity"] == null)) {
                    return new IncidentSeverityRow[0];
                }
                else {
                    return ((IncidentSeverityRow[])(base.GetChildRows(this.Table.ChildRelations["fkIncidentSeverity"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public IncidentStatusRow[] GetIncidentStatusRows() {
                if ((this.Table.ChildRelations["fkIncidentIncidentStatus"] == null)) {
                    return new IncidentStatusRow[0];
                }
                else {
                    return ((IncidentStatusRow[])(base.GetChildRows(this.Table.ChildRelations["fkIncidentIncidentStatus"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public IncidentTypeRow[] GetIncidentTypeRows() {
                if ((this.Table.ChildRelations["fkIncidentIncidentType"] == null)) {
                    return new IncidentTypeRow[0];
                }
                else {
                    return ((IncidentTypeRow[])(base.GetChildRows(this.Table.ChildRelations["fkIncidentIncidentType"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ReleaseRow[] GetReleaseRowsByfkIncidentDetectedRelease() {
                if ((this.Table.ChildRelations["fkIncidentDetectedRelease"] == null)) {
                    return new ReleaseRow[0];
                }
                else {
                    return ((ReleaseRow[])(base.GetChildRows(this.Table.ChildRelations["fkIncidentDetectedRelease"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ReleaseRow[] GetReleaseRowsByfkIncidentResolvedRelease() {
                if ((this.Table.ChildRelations["fkIncidentResolvedRelease"] == null)) {
                    return new ReleaseRow[0];
                }
                else {
                    return ((ReleaseRow[])(base.GetChildRows(this.Table.ChildRelations["fkIncidentResolvedRelease"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ReleaseRow[] GetReleaseRowsByfkIncidentVerifiedRelease() {
                if ((this.Table.ChildRelations["fkIncidentVerifiedRelease"] == null)) {
                    return new ReleaseRow[0];
                }
                else {
                    return ((ReleaseRow[])(base.GetChildRows(this.Table.ChildRelations["fkIncidentVerifiedRelease"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UserRow[] GetUserRowsByfkIncidentOpener() {
                if ((this.Table.ChildRelations["fkIncidentOpener"] == null)) {
                    return new UserRow[0];
                }
                else {
                    return ((UserRow[])(base.GetChildRows(this.Table.ChildRelations["fkIncidentOpener"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UserRow[] GetUserRowsByfkIncidentOwner() {
                if ((this.Table.ChildRelations["fkIncidentOwner"] == null)) {
                    return new UserRow[0];
                }
                else {
                    return ((UserRow[])(base.GetChildRows(this.Table.ChildRelations["fkIncidentOwner"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class IncidentResolutionRow : global::System.Data.DataRow {
            
            private IncidentResolutionDataTable tableIncidentResolution;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal IncidentResolutionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableIncidentResolution = ((IncidentResolutionDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int IncidentResolutionId {
                get {
                    return ((int)(this[this.tableIncidentResolution.IncidentResolutionIdColumn]));
                }
                set {
                    this[this.tableIncidentResolution.IncidentResolutionIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int IncidentId {
                get {
                    return ((int)(this[this.tableIncidentResolution.IncidentIdColumn]));
                }
                set {
                    this[this.tableIncidentResolution.IncidentIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CreatorId {
                get {
                    return ((int)(this[this.tableIncidentResolution.CreatorIdColumn]));
                }
                set {
                    this[this.tableIncidentResolution.CreatorIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Resolution {
                get {
                    return ((string)(this[this.tableIncidentResolution.ResolutionColumn]));
                }
                set {
                    this[this.tableIncidentResolution.ResolutionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime CreationDate {
                get {
                    return ((global::System.DateTime)(this[this.tableIncidentResolution.CreationDateColumn]));
                }
                set {
                    this[this.tableIncidentResolution.CreationDateColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string CreatorName
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableIncidentResolution.CreatorNameColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'CreatorName\' in table \'IncidentResolution\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableIncidentResolution.CreatorNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public IncidentRow IncidentRow {
                get {
                    return ((IncidentRow)(this.GetParentRow(this.Table.ParentRelations["fkIncidentIncidentResolution"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["fkIncidentIncidentResolution"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCreatorNameNull() {
                return this.IsNull(this.tableIncidentResolution.CreatorNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCreatorNameNull() {
                this[this.tableIncidentResolution.CreatorNameColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class IncidentPriorityRow : global::System.Data.DataRow {
            
            private IncidentPriorityDataTable tableIncidentPriority;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal IncidentPriorityRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableIncidentPriority = ((IncidentPriorityDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PriorityId {
                get {
                    return ((int)(this[this.tableIncidentPriority.PriorityIdColumn]));
                }
                set {
                    this[this.tableIncidentPriority.PriorityIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProjectId {
                get {
                    return ((int)(this[this.tableIncidentPriority.ProjectIdColumn]));
                }
                set {
                    this[this.tableIncidentPriority.ProjectIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableIncidentPriority.NameColumn]));
                }
                set {
                    this[this.tableIncidentPriority.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Color {
                get {
                    return ((string)(this[this.tableIncidentPriority.ColorColumn]));
                }
                set {
                    this[this.tableIncidentPriority.ColorColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ActiveYn {
                get {
                    return ((string)(this[this.tableIncidentPriority.ActiveYnColumn]));
                }
                set {
                    this[this.tableIncidentPriority.ActiveYnColumn] = value;
                }
            }
        }
    }
}
