#pragma warning disable 1591

namespace Branonor.ElsaLix.DataSets {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class IncidentData : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class IncidentDataTable : global::System.Data.TypedTableBase<IncidentRow> {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public IncidentRow AddIncidentRow(int ProjectId, int PriorityId, int SeverityId, int IncidentStatusId, int IncidentTypeId, int OpenerId, int OwnerId, int TestRunStepId, int DetectedReleaseId, int ResolvedReleaseId, int VerifiedReleaseId, string Name, string Description, System.DateTime CreationDate, System.DateTime StartDate, System.DateTime ClosedDate, int CompletionPercent, int EstimatedEffort, int ActualEffort, int ProjectedEffort, int RemainingEffort, System.DateTime LastUpdateDate, string AttachmentsYn, string PriorityName, string SeverityName, string IncidentStatusName, string IncidentTypeName, string OpenerName, string OwnerName, string ProjectName, string DetectedReleaseVersionNumber, string ResolvedReleaseVersionNumber, string VerifiedReleaseVersionNumber, string PriorityColor, string SeverityColor, string IncidentStatusOpenStatusYn, string ProjectActiveYn, string IncidentTypeIssueYn, string IncidentTypeRiskYn, int ProjectGroupId, string Text01, string Text02, string Text03, string Text04, string Text05, string Text06, string Text07, string Text08, string Text09, string Text10, int List01, int List02, int List03, int List04, int List05, int List06, int List07, int List08, int List09, int List10, bool HasDiscussionChanged, bool IsDeleted, int ProgressId) {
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
                        ProjectedEffort,
                        RemainingEffort,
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
                        ProjectActiveYn,
                        IncidentTypeIssueYn,
                        IncidentTypeRiskYn,
                        ProjectGroupId,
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
                        List10,
                        HasDiscussionChanged,
                        IsDeleted,
                        ProgressId};
                rowIncidentRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowIncidentRow);
                return rowIncidentRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public IncidentRow FindByIncidentId(int IncidentId) {
                return ((IncidentRow)(this.Rows.Find(new object[] {
                            IncidentId})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public override global::System.Data.DataTable Clone() {
                IncidentDataTable cln = ((IncidentDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override global::System.Data.DataTable CreateInstance() {
                return new IncidentDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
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
                this.columnProjectedEffort = base.Columns["ProjectedEffort"];
                this.columnRemainingEffort = base.Columns["RemainingEffort"];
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
                this.columnProjectActiveYn = base.Columns["ProjectActiveYn"];
                this.columnIncidentTypeIssueYn = base.Columns["IncidentTypeIssueYn"];
                this.columnIncidentTypeRiskYn = base.Columns["IncidentTypeRiskYn"];
                this.columnProjectGroupId = base.Columns["ProjectGroupId"];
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
                this.columnHasDiscussionChanged = base.Columns["HasDiscussionChanged"];
                this.columnIsDeleted = base.Columns["IsDeleted"];
                this.columnProgressId = base.Columns["ProgressId"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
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
                this.columnProjectedEffort = new global::System.Data.DataColumn("ProjectedEffort", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectedEffort);
                this.columnRemainingEffort = new global::System.Data.DataColumn("RemainingEffort", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRemainingEffort);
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
                this.columnProjectActiveYn = new global::System.Data.DataColumn("ProjectActiveYn", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectActiveYn);
                this.columnIncidentTypeIssueYn = new global::System.Data.DataColumn("IncidentTypeIssueYn", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIncidentTypeIssueYn);
                this.columnIncidentTypeRiskYn = new global::System.Data.DataColumn("IncidentTypeRiskYn", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIncidentTypeRiskYn);
                this.columnProjectGroupId = new global::System.Data.DataColumn("ProjectGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectGroupId);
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
                this.columnHasDiscussionChanged = new global::System.Data.DataColumn("HasDiscussionChanged", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasDiscussionChanged);
                this.columnIsDeleted = new global::System.Data.DataColumn("IsDeleted", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsDeleted);
                this.columnProgressId = new global::System.Data.DataColumn("ProgressId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProgressId);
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
                this.columnProjectedEffort.Caption = "Projected Effort";
                this.columnRemainingEffort.Caption = "Remaining Effort";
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
                this.columnProjectActiveYn.ReadOnly = true;
                this.columnIncidentTypeIssueYn.ReadOnly = true;
                this.columnIncidentTypeRiskYn.ReadOnly = true;
                this.columnProjectGroupId.ReadOnly = true;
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
                this.columnHasDiscussionChanged.DefaultValue = false;
                this.columnIsDeleted.DefaultValue = false;
                this.columnProgressId.ReadOnly = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public IncidentRow NewIncidentRow() {
                return ((IncidentRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new IncidentRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(IncidentRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.IncidentRowChanged != null)) {
                    this.IncidentRowChanged(this, new IncidentRowChangeEvent(((IncidentRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.IncidentRowChanging != null)) {
                    this.IncidentRowChanging(this, new IncidentRowChangeEvent(((IncidentRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.IncidentRowDeleted != null)) {
                    this.IncidentRowDeleted(this, new IncidentRowChangeEvent(((IncidentRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.IncidentRowDeleting != null)) {
                    this.IncidentRowDeleting(this, new IncidentRowChangeEvent(((IncidentRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public void RemoveIncidentRow(IncidentRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                IncidentData ds = new IncidentData();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "IncidentDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            schema.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }
    }
}
#pragma warning restore 1591
