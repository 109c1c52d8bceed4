namespace Branonor.ElsaLix.TestSuite.SpiraImport {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("IncidentData")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    public partial class IncidentData : global::System.Data.DataSet {
        /// <summary>
        ///Type-safe representation of an "incident" DataTable.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class IncidentDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OpenerIdColumn {
                get {
                    return this.columnOpenerId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OwnerIdColumn {
                get {
                    return this.columnOwnerId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TestRunStepIdColumn {
                get {
                    return this.columnTestRunStepId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DetectedReleaseIdColumn {
                get {
                    return this.columnDetectedReleaseId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ResolvedReleaseIdColumn {
                get {
                    return this.columnResolvedReleaseId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn VerifiedReleaseIdColumn {
                get {
                    return this.columnVerifiedReleaseId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CreationDateColumn {
                get {
                    return this.columnCreationDate;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StartDateColumn {
                get {
                    return this.columnStartDate;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ClosedDateColumn {
                get {
                    return this.columnClosedDate;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CompletionPercentColumn {
                get {
                    return this.columnCompletionPercent;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn EstimatedEffortColumn {
                get {
                    return this.columnEstimatedEffort;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ActualEffortColumn {
                get {
                    return this.columnActualEffort;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LastUpdateDateColumn {
                get {
                    return this.columnLastUpdateDate;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AttachmentsYnColumn {
                get {
                    return this.columnAttachmentsYn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PriorityNameColumn {
                get {
                    return this.columnPriorityName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SeverityNameColumn {
                get {
                    return this.columnSeverityName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IncidentStatusNameColumn {
                get {
                    return this.columnIncidentStatusName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IncidentTypeNameColumn {
                get {
                    return this.columnIncidentTypeName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OpenerNameColumn {
                get {
                    return this.columnOpenerName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OwnerNameColumn {
                get {
                    return this.columnOwnerName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ProjectNameColumn {
                get {
                    return this.columnProjectName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DetectedReleaseVersionNumberColumn {
                get {
                    return this.columnDetectedReleaseVersionNumber;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ResolvedReleaseVersionNumberColumn {
                get {
                    return this.columnResolvedReleaseVersionNumber;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn VerifiedReleaseVersionNumberColumn {
                get {
                    return this.columnVerifiedReleaseVersionNumber;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PriorityColorColumn {
                get {
                    return this.columnPriorityColor;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SeverityColorColumn {
                get {
                    return this.columnSeverityColor;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IncidentStatusOpenStatusYnColumn {
                get {
                    return this.columnIncidentStatusOpenStatusYn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Text01Column {
                get {
                    return this.columnText01;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Text02Column {
                get {
                    return this.columnText02;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Text03Column {
                get {
                    return this.columnText03;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Text04Column {
                get {
                    return this.columnText04;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Text05Column {
                get {
                    return this.columnText05;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Text06Column {
                get {
                    return this.columnText06;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Text07Column {
                get {
                    return this.columnText07;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Text08Column {
                get {
                    return this.columnText08;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Text09Column {
                get {
                    return this.columnText09;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Text10Column {
                get {
                    return this.columnText10;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn List01Column {
                get {
                    return this.columnList01;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn List02Column {
                get {
                    return this.columnList02;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn List03Column {
                get {
                    return this.columnList03;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn List04Column {
                get {
                    return this.columnList04;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn List05Column {
                get {
                    return this.columnList05;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn List06Column {
                get {
                    return this.columnList06;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn List07Column {
                get {
                    return this.columnList07;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn List08Column {
                get {
                    return this.columnList08;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn List09Column {
                get {
                    return this.columnList09;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn List10Column {
                get {
                    return this.columnList10;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public IncidentRow this[int index] {
                get {
                    return ((IncidentRow)(this.Rows[index]));
                }
            }
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public event IncidentRowChangeEventHandler IncidentRowChanging;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public event IncidentRowChangeEventHandler IncidentRowChanged;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public event IncidentRowChangeEventHandler IncidentRowDeleting;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public event IncidentRowChangeEventHandler IncidentRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddIncidentRow(IncidentRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public IncidentRow AddIncidentRow(int ProjectId, int PriorityId, int SeverityId, int IncidentStatusId, int IncidentTypeId, int OpenerId, int OwnerId, int TestRunStepId, int DetectedReleaseId, int ResolvedReleaseId, int VerifiedReleaseId, string Name, string Description, System.DateTime CreationDate, System.DateTime StartDate, System.DateTime ClosedDate, int CompletionPercent, int EstimatedEffort, int ActualEffort, System.DateTime LastUpdateDate, string AttachmentsYn, string PriorityName, string SeverityName, string IncidentStatusName, string IncidentTypeName, string OpenerName, string OwnerName, string ProjectName, string DetectedReleaseVersionNumber, string ResolvedReleaseVersionNumber, string VerifiedReleaseVersionNumber, string PriorityColor, string SeverityColor, string IncidentStatusOpenStatusYn, string Text01, string Text02, string Text03, string Text04, string Text05, string Text06, string Text07, string Text08, string Text09, string Text10, int List01, int List02, int List03, int List04, int List05, int List06, int List07, int List08, int List09, int List10) {
                IncidentRow rowIncidentRow = ((IncidentRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        ProjectId,
                        PriorityId,
                        SeverityId,
                        IncidentStatusId,
                        IncidentTypeId,
                        OpenerId,
                        OwnerId,
                        TestRunStepId,
                        DetectedReleaseId,
                        ResolvedReleaseId,
                        VerifiedReleaseId,
                        Name,
                        Description,
                        CreationDate,
                        StartDate,
                        ClosedDate,
                        CompletionPercent,
                        EstimatedEffort,
                        ActualEffort,
                        LastUpdateDate,
                        AttachmentsYn,
                        PriorityName,
                        SeverityName,
                        IncidentStatusName,
                        IncidentTypeName,
                        OpenerName,
                        OwnerName,
                        ProjectName,
                        DetectedReleaseVersionNumber,
                        ResolvedReleaseVersionNumber,
                        VerifiedReleaseVersionNumber,
                        PriorityColor,
                        SeverityColor,
                        IncidentStatusOpenStatusYn,
                        Text01,
                        Text02,
                        Text03,
                        Text04,
                        Text05,
                        Text06,
                        Text07,
                        Text08,
                        Text09,
                        Text10,
                        List01,
                        List02,
                        List03,
                        List04,
                        List05,
                        List06,
                        List07,
                        List08,
                        List09,
                        List10};
                rowIncidentRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowIncidentRow);
                return rowIncidentRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public IncidentRow FindByIncidentId(int IncidentId) {
                return ((IncidentRow)(this.Rows.Find(new object[] {
                            IncidentId})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                IncidentDataTable cln = ((IncidentDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new IncidentDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnIncidentId = base.Columns["IncidentId"];
                this.columnProjectId = base.Columns["ProjectId"];
                this.columnPriorityId = base.Columns["PriorityId"];
                this.columnSeverityId = base.Columns["SeverityId"];
                this.columnIncidentStatusId = base.Columns["IncidentStatusId"];
                this.columnIncidentTypeId = base.Columns["IncidentTypeId"];
                this.columnOpenerId = base.Columns["OpenerId"];
                this.columnOwnerId = base.Columns["OwnerId"];
                this.columnTestRunStepId = base.Columns["TestRunStepId"];
                this.columnDetectedReleaseId = base.Columns["DetectedReleaseId"];
                this.columnResolvedReleaseId = base.Columns["ResolvedReleaseId"];
                this.columnVerifiedReleaseId = base.Columns["VerifiedReleaseId"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnCreationDate = base.Columns["CreationDate"];
                this.columnStartDate = base.Columns["StartDate"];
                this.columnClosedDate = base.Columns["ClosedDate"];
                this.columnCompletionPercent = base.Columns["CompletionPercent"];
                this.columnEstimatedEffort = base.Columns["EstimatedEffort"];
                this.columnActualEffort = base.Columns["ActualEffort"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
                this.columnAttachmentsYn = base.Columns["AttachmentsYn"];
                this.columnPriorityName = base.Columns["PriorityName"];
                this.columnSeverityName = base.Columns["SeverityName"];
                this.columnIncidentStatusName = base.Columns["IncidentStatusName"];
                this.columnIncidentTypeName = base.Columns["IncidentTypeName"];
                this.columnOpenerName = base.Columns["OpenerName"];
                this.columnOwnerName = base.Columns["OwnerName"];
                this.columnProjectName = base.Columns["ProjectName"];
                this.columnDetectedReleaseVersionNumber = base.Columns["DetectedReleaseVersionNumber"];
                this.columnResolvedReleaseVersionNumber = base.Columns["ResolvedReleaseVersionNumber"];
                this.columnVerifiedReleaseVersionNumber = base.Columns["VerifiedReleaseVersionNumber"];
                this.columnPriorityColor = base.Columns["PriorityColor"];
                this.columnSeverityColor = base.Columns["SeverityColor"];
                this.columnIncidentStatusOpenStatusYn = base.Columns["IncidentStatusOpenStatusYn"];
                this.columnText01 = base.Columns["Text01"];
                this.columnText02 = base.Columns["Text02"];
                this.columnText03 = base.Columns["Text03"];
                this.columnText04 = base.Columns["Text04"];
                this.columnText05 = base.Columns["Text05"];
                this.columnText06 = base.Columns["Text06"];
                this.columnText07 = base.Columns["Text07"];
                this.columnText08 = base.Columns["Text08"];
                this.columnText09 = base.Columns["Text09"];
                this.columnText10 = base.Columns["Text10"];
                this.columnList01 = base.Columns["List01"];
                this.columnList02 = base.Columns["List02"];
                this.columnList03 = base.Columns["List03"];
                this.columnList04 = base.Columns["List04"];
                this.columnList05 = base.Columns["List05"];
                this.columnList06 = base.Columns["List06"];
                this.columnList07 = base.Columns["List07"];
                this.columnList08 = base.Columns["List08"];
                this.columnList09 = base.Columns["List09"];
                this.columnList10 = base.Columns["List10"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnIncidentId = new global::System.Data.DataColumn("IncidentId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIncidentId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnPriorityId = new global::System.Data.DataColumn("PriorityId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPriorityId);
                this.columnSeverityId = new global::System.Data.DataColumn("SeverityId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSeverityId);
                this.columnIncidentStatusId = new global::System.Data.DataColumn("IncidentStatusId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIncidentStatusId);
                this.columnIncidentTypeId = new global::System.Data.DataColumn("IncidentTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIncidentTypeId);
                this.columnOpenerId = new global::System.Data.DataColumn("OpenerId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOpenerId);
                this.columnOwnerId = new global::System.Data.DataColumn("OwnerId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOwnerId);
                this.columnTestRunStepId = new global::System.Data.DataColumn("TestRunStepId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTestRunStepId);
                this.columnDetectedReleaseId = new global::System.Data.DataColumn("DetectedReleaseId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDetectedReleaseId);
                this.columnResolvedReleaseId = new global::System.Data.DataColumn("ResolvedReleaseId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnResolvedReleaseId);
                this.columnVerifiedReleaseId = new global::System.Data.DataColumn("VerifiedReleaseId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVerifiedReleaseId);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnCreationDate = new global::System.Data.DataColumn("CreationDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreationDate);
                this.columnStartDate = new global::System.Data.DataColumn("StartDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStartDate);
                this.columnClosedDate = new global::System.Data.DataColumn("ClosedDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClosedDate);
                this.columnCompletionPercent = new global::System.Data.DataColumn("CompletionPercent", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCompletionPercent);
                this.columnEstimatedEffort = new global::System.Data.DataColumn("EstimatedEffort", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEstimatedEffort);
                this.columnActualEffort = new global::System.Data.DataColumn("ActualEffort", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnActualEffort);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnAttachmentsYn = new global::System.Data.DataColumn("AttachmentsYn", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttachmentsYn);
                this.columnPriorityName = new global::System.Data.DataColumn("PriorityName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPriorityName);
                this.columnSeverityName = new global::System.Data.DataColumn("SeverityName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSeverityName);
                this.columnIncidentStatusName = new global::System.Data.DataColumn("IncidentStatusName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIncidentStatusName);
                this.columnIncidentTypeName = new global::System.Data.DataColumn("IncidentTypeName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIncidentTypeName);
                this.columnOpenerName = new global::System.Data.DataColumn("OpenerName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOpenerName);
                this.columnOwnerName = new global::System.Data.DataColumn("OwnerName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOwnerName);
                this.columnProjectName = new global::System.Data.DataColumn("ProjectName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectName);
                this.columnDetectedReleaseVersionNumber = new global::System.Data.DataColumn("DetectedReleaseVersionNumber", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDetectedReleaseVersionNumber);
                this.columnResolvedReleaseVersionNumber = new global::System.Data.DataColumn("ResolvedReleaseVersionNumber", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnResolvedReleaseVersionNumber);
                this.columnVerifiedReleaseVersionNumber = new global::System.Data.DataColumn("VerifiedReleaseVersionNumber", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVerifiedReleaseVersionNumber);
                this.columnPriorityColor = new global::System.Data.DataColumn("PriorityColor", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPriorityColor);
                this.columnSeverityColor = new global::System.Data.DataColumn("SeverityColor", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSeverityColor);
                this.columnIncidentStatusOpenStatusYn = new global::System.Data.DataColumn("IncidentStatusOpenStatusYn", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIncidentStatusOpenStatusYn);
                this.columnText01 = new global::System.Data.DataColumn("Text01", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnText01);
                this.columnText02 = new global::System.Data.DataColumn("Text02", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnText02);
                this.columnText03 = new global::System.Data.DataColumn("Text03", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnText03);
                this.columnText04 = new global::System.Data.DataColumn("Text04", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnText04);
                this.columnText05 = new global::System.Data.DataColumn("Text05", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnText05);
                this.columnText06 = new global::System.Data.DataColumn("Text06", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnText06);
                this.columnText07 = new global::System.Data.DataColumn("Text07", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnText07);
                this.columnText08 = new global::System.Data.DataColumn("Text08", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnText08);
                this.columnText09 = new global::System.Data.DataColumn("Text09", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnText09);
                this.columnText10 = new global::System.Data.DataColumn("Text10", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnText10);
                this.columnList01 = new global::System.Data.DataColumn("List01", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnList01);
                this.columnList02 = new global::System.Data.DataColumn("List02", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnList02);
                this.columnList03 = new global::System.Data.DataColumn("List03", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnList03);
                this.columnList04 = new global::System.Data.DataColumn("List04", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnList04);
                this.columnList05 = new global::System.Data.DataColumn("List05", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnList05);
                this.columnList06 = new global::System.Data.DataColumn("List06", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnList06);
                this.columnList07 = new global::System.Data.DataColumn("List07", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnList07);
                this.columnList08 = new global::System.Data.DataColumn("List08", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnList08);
                this.columnList09 = new global::System.Data.DataColumn("List09", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnList09);
                this.columnList10 = new global::System.Data.DataColumn("List10", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnList10);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("pkIncident", new global::System.Data.DataColumn[] {
                                this.columnIncidentId}, true));
                this.columnIncidentId.AutoIncrement = true;
                this.columnIncidentId.AutoIncrementSeed = -1;
                this.columnIncidentId.AutoIncrementStep = -1;
                this.columnIncidentId.AllowDBNull = false;
                this.columnIncidentId.ReadOnly = true;
                this.columnIncidentId.Unique = true;
                this.columnProjectId.AllowDBNull = false;
                this.columnPriorityId.Caption = "Priority";
                this.columnSeverityId.Caption = "Severity";
                this.columnIncidentStatusId.AllowDBNull = false;
                this.columnIncidentStatusId.Caption = "Status";
                this.columnIncidentTypeId.AllowDBNull = false;
                this.columnIncidentTypeId.Caption = "Type";
                this.columnOpenerId.AllowDBNull = false;
                this.columnOpenerId.Caption = "Opened By";
                this.columnOwnerId.Caption = "Owned By";
                this.columnDetectedReleaseId.Caption = "Detected In Release";
                this.columnResolvedReleaseId.Caption = "Resolved In Release";
                this.columnVerifiedReleaseId.Caption = "Verified In Release";
                this.columnName.AllowDBNull = false;
                this.columnDescription.AllowDBNull = false;
                this.columnCreationDate.AllowDBNull = false;
                this.columnStartDate.Caption = "Start Date";
                this.columnClosedDate.Caption = "Closed Date";
                this.columnCompletionPercent.AllowDBNull = false;
                this.columnCompletionPercent.Caption = "% Complete";
                this.columnEstimatedEffort.Caption = "Est. Effort";
                this.columnActualEffort.Caption = "Actual Effort";
                this.columnLastUpdateDate.AllowDBNull = false;
                this.columnAttachmentsYn.AllowDBNull = false;
                this.columnPriorityName.ReadOnly = true;
                this.columnSeverityName.ReadOnly = true;
                this.columnIncidentStatusName.ReadOnly = true;
                this.columnIncidentTypeName.ReadOnly = true;
                this.columnOpenerName.ReadOnly = true;
                this.columnOwnerName.ReadOnly = true;
                this.columnProjectName.ReadOnly = true;
                this.columnDetectedReleaseVersionNumber.ReadOnly = true;
                this.columnResolvedReleaseVersionNumber.ReadOnly = true;
                this.columnVerifiedReleaseVersionNumber.ReadOnly = true;
                this.columnPriorityColor.ReadOnly = true;
                this.columnSeverityColor.ReadOnly = true;
                this.columnIncidentStatusOpenStatusYn.ReadOnly = true;
                this.columnText01.ReadOnly = true;
                this.columnText02.ReadOnly = true;
                this.columnText03.ReadOnly = true;
                this.columnText04.ReadOnly = true;
                this.columnText05.ReadOnly = true;
                this.columnText06.ReadOnly = true;
                this.columnText07.ReadOnly = true;
                this.columnText08.ReadOnly = true;
                this.columnText09.ReadOnly = true;
                this.columnText10.ReadOnly = true;
                this.columnList01.ReadOnly = true;
                this.columnList02.ReadOnly = true;
                this.columnList03.ReadOnly = true;
                this.columnList04.ReadOnly = true;
                this.columnList05.ReadOnly = true;
                this.columnList06.ReadOnly = true;
                this.columnList07.ReadOnly = true;
                this.columnList08.ReadOnly = true;
                this.columnList09.ReadOnly = true;
                this.columnList10.ReadOnly = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public IncidentRow NewIncidentRow() {
                return ((IncidentRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new IncidentRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(IncidentRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.IncidentRowChanged != null)) {
                    this.IncidentRowChanged(this, new IncidentRowChangeEvent(((IncidentRow)(e.Row)), e.Action));
                }
            }
        }
    }
}
