/*
 * Defines a typed DataSet holding a single table, TestSet, whose columns are built in code and
 * read back through typed properties. Building a TestSetData creates a TestSetDataTable; that
 * table's constructor names it and calls InitClass, which creates every column, sets its type and
 * marks which columns reject nulls. The column fields are the state shared between InitClass,
 * InitVars and the Column properties. Both Clone overrides call InitVars afterwards to rebind
 * those fields, by name, to the objects in the copy. Rows are always TestSetRow instances because
 * the table overrides NewRowFromBuilder and GetRowType, and each row caches its table as the typed
 * class.
 */
namespace Branonor.ElsaLix.DataSets
{
    /// <summary>
    /// The test sets typed DataSet: its TestSet table (the row's properties are in TestSetData.Designer.cs)
    /// </summary>
    public partial class TestSetData : System.Data.DataSet
    {
        /// <summary>
        /// Same object as the entry named TestSet in Tables. InitVars re-reads it after a clone, so
        /// this field and the collection must not diverge.
        /// </summary>
        private TestSetDataTable tableTestSet;

        /// <summary>Makes the DataSet with its TestSet table</summary>
        public TestSetData()
        {
            // BeginInit and EndInit keep the name, namespace and table registration inside one
            // initialization block of the DataSet.
            this.BeginInit();
            this.DataSetName = "TestSetData";
            this.Namespace = "http://tempuri.org/TestSetData.xsd";
            // The new table already has all its columns and its null rules at this point, because
            // its constructor runs InitClass.
            this.tableTestSet = new TestSetDataTable();
            base.Tables.Add(this.tableTestSet);
            this.EndInit();
        }

        /// <summary>The TestSet table</summary>
        public TestSetDataTable TestSet
        {
            get
            {
                return this.tableTestSet;
            }
        }

        /// <summary>The clone's table field points at the clone's own table</summary>
        public override System.Data.DataSet Clone()
        {
            // base.Clone copies the schema without rows into a new TestSetData. InitVars then
            // re-reads the table by name and, through the table's InitVars, its column fields, so
            // the clone's properties expose the clone's objects rather than the original's.
            TestSetData cln = ((TestSetData)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        /// <summary>
        /// Rebinds the table field by name and then cascades to the table's column fields. If the
        /// copy has no table named TestSet, the field is left null, the cascade is skipped, and the
        /// TestSet property returns null.
        /// </summary>
        internal void InitVars()
        {
            this.tableTestSet = ((TestSetDataTable)(base.Tables["TestSet"]));
            if ((this.tableTestSet != null))
            {
                this.tableTestSet.InitVars();
            }
        }

        /// <summary>The TestSet table, its columns as the row reads them</summary>
        public partial class TestSetDataTable : System.Data.TypedTableBase<TestSetRow>
        {
            /// <summary>
            /// Each field caches one column. InitClass creates them in the constructor, InitVars
            /// rebinds them by name after a clone, and the matching Column property returns them
            /// without a name lookup.
            /// </summary>
            private System.Data.DataColumn columnOwnerId;
            private System.Data.DataColumn columnAutomationHostId;
            private System.Data.DataColumn columnReleaseId;
            private System.Data.DataColumn columnTestRunTypeId;
            private System.Data.DataColumn columnName;
            private System.Data.DataColumn columnDescription;
            private System.Data.DataColumn columnIndentLevel;
            private System.Data.DataColumn columnExecutionDate;
            private System.Data.DataColumn columnPlannedDate;
            private System.Data.DataColumn columnCreationDate;
            private System.Data.DataColumn columnLastUpdateDate;
            private System.Data.DataColumn columnEstimatedDuration;
            private System.Data.DataColumn columnActualDuration;
            private System.Data.DataColumn columnVisibleYn;
            private System.Data.DataColumn columnFolderYn;
            private System.Data.DataColumn columnExpandedYn;
            private System.Data.DataColumn columnAttachmentsYn;
            private System.Data.DataColumn columnCountPassed;
            private System.Data.DataColumn columnCountFailed;
            private System.Data.DataColumn columnCountCaution;
            private System.Data.DataColumn columnCountBlocked;
            private System.Data.DataColumn columnCountNotRun;
            private System.Data.DataColumn columnCountNotApplicable;
            private System.Data.DataColumn columnExecutionStatusId;
            private System.Data.DataColumn columnCreatorName;
            private System.Data.DataColumn columnOwnerName;
            private System.Data.DataColumn columnProjectName;
            private System.Data.DataColumn columnTestSetStatusName;
            private System.Data.DataColumn columnReleaseVersionNumber;
            private System.Data.DataColumn columnAutomationHostName;
            private System.Data.DataColumn columnTestRunTypeName;
            private System.Data.DataColumn columnProjectActiveYn;
            /// <summary>
            /// Per InitClass, the ten Text columns hold strings and the ten List columns hold ints.
            /// </summary>
            private System.Data.DataColumn columnText01;
            private System.Data.DataColumn columnText02;
            private System.Data.DataColumn columnText03;
            private System.Data.DataColumn columnText04;
            private System.Data.DataColumn columnText05;
            private System.Data.DataColumn columnText06;
            private System.Data.DataColumn columnText07;
            private System.Data.DataColumn columnText08;
            private System.Data.DataColumn columnText09;
            private System.Data.DataColumn columnText10;
            private System.Data.DataColumn columnList01;
            private System.Data.DataColumn columnList02;
            private System.Data.DataColumn columnList03;
            private System.Data.DataColumn columnList04;
            private System.Data.DataColumn columnList05;
            private System.Data.DataColumn columnList06;
            private System.Data.DataColumn columnList07;
            private System.Data.DataColumn columnList08;
            private System.Data.DataColumn columnList09;
            private System.Data.DataColumn columnList10;
            /// <summary>
            /// Both of these columns are typed bool in InitClass and accept DBNull.
            /// </summary>
            private System.Data.DataColumn columnHasDiscussionChanged;
            private System.Data.DataColumn columnIsDeleted;

            /// <summary>Makes the TestSet table with its columns</summary>
            public TestSetDataTable()
            {
                // The name is set before the columns are built, so the table is already called
                // TestSet when the DataSet's InitVars searches Tables for it.
                this.TableName = "TestSet";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            /// <summary>
            /// Each property returns the cached field as it is. After InitVars finds no column of
            /// that name in a copy, the property returns null instead of throwing.
            /// </summary>
            public System.Data.DataColumn OwnerIdColumn { get { return this.columnOwnerId; } }
            public System.Data.DataColumn AutomationHostIdColumn { get { return this.columnAutomationHostId; } }
            public System.Data.DataColumn ReleaseIdColumn { get { return this.columnReleaseId; } }
            public System.Data.DataColumn TestRunTypeIdColumn { get { return this.columnTestRunTypeId; } }
            public System.Data.DataColumn NameColumn { get { return this.columnName; } }
            public System.Data.DataColumn DescriptionColumn { get { return this.columnDescription; } }
            public System.Data.DataColumn IndentLevelColumn { get { return this.columnIndentLevel; } }
            public System.Data.DataColumn ExecutionDateColumn { get { return this.columnExecutionDate; } }
            public System.Data.DataColumn PlannedDateColumn { get { return this.columnPlannedDate; } }
            public System.Data.DataColumn CreationDateColumn { get { return this.columnCreationDate; } }
            public System.Data.DataColumn LastUpdateDateColumn { get { return this.columnLastUpdateDate; } }
            public System.Data.DataColumn EstimatedDurationColumn { get { return this.columnEstimatedDuration; } }
            public System.Data.DataColumn ActualDurationColumn { get { return this.columnActualDuration; } }
            public System.Data.DataColumn VisibleYnColumn { get { return this.columnVisibleYn; } }
            public System.Data.DataColumn FolderYnColumn { get { return this.columnFolderYn; } }
            public System.Data.DataColumn ExpandedYnColumn { get { return this.columnExpandedYn; } }
            public System.Data.DataColumn AttachmentsYnColumn { get { return this.columnAttachmentsYn; } }
            public System.Data.DataColumn CountPassedColumn { get { return this.columnCountPassed; } }
            public System.Data.DataColumn CountFailedColumn { get { return this.columnCountFailed; } }
            public System.Data.DataColumn CountCautionColumn { get { return this.columnCountCaution; } }
            public System.Data.DataColumn CountBlockedColumn { get { return this.columnCountBlocked; } }
            public System.Data.DataColumn CountNotRunColumn { get { return this.columnCountNotRun; } }
            public System.Data.DataColumn CountNotApplicableColumn { get { return this.columnCountNotApplicable; } }
            public System.Data.DataColumn ExecutionStatusIdColumn { get { return this.columnExecutionStatusId; } }
            public System.Data.DataColumn CreatorNameColumn { get { return this.columnCreatorName; } }
            public System.Data.DataColumn OwnerNameColumn { get { return this.columnOwnerName; } }
            public System.Data.DataColumn ProjectNameColumn { get { return this.columnProjectName; } }
            public System.Data.DataColumn TestSetStatusNameColumn { get { return this.columnTestSetStatusName; } }
            public System.Data.DataColumn ReleaseVersionNumberColumn { get { return this.columnReleaseVersionNumber; } }
            public System.Data.DataColumn AutomationHostNameColumn { get { return this.columnAutomationHostName; } }
            public System.Data.DataColumn TestRunTypeNameColumn { get { return this.columnTestRunTypeName; } }
            public System.Data.DataColumn ProjectActiveYnColumn { get { return this.columnProjectActiveYn; } }
            public System.Data.DataColumn Text01Column { get { return this.columnText01; } }
            public System.Data.DataColumn Text02Column { get { return this.columnText02; } }
            public System.Data.DataColumn Text03Column { get { return this.columnText03; } }
            public System.Data.DataColumn Text04Column { get { return this.columnText04; } }
            public System.Data.DataColumn Text05Column { get { return this.columnText05; } }
            public System.Data.DataColumn Text06Column { get { return this.columnText06; } }
            public System.Data.DataColumn Text07Column { get { return this.columnText07; } }
            public System.Data.DataColumn Text08Column { get { return this.columnText08; } }
            public System.Data.DataColumn Text09Column { get { return this.columnText09; } }
            public System.Data.DataColumn Text10Column { get { return this.columnText10; } }
            public System.Data.DataColumn List01Column { get { return this.columnList01; } }
            public System.Data.DataColumn List02Column { get { return this.columnList02; } }
            public System.Data.DataColumn List03Column { get { return this.columnList03; } }
            public System.Data.DataColumn List04Column { get { return this.columnList04; } }
            public System.Data.DataColumn List05Column { get { return this.columnList05; } }
            public System.Data.DataColumn List06Column { get { return this.columnList06; } }
            public System.Data.DataColumn List07Column { get { return this.columnList07; } }
            public System.Data.DataColumn List08Column { get { return this.columnList08; } }
            public System.Data.DataColumn List09Column { get { return this.columnList09; } }
            public System.Data.DataColumn List10Column { get { return this.columnList10; } }
            public System.Data.DataColumn HasDiscussionChangedColumn { get { return this.columnHasDiscussionChanged; } }
            public System.Data.DataColumn IsDeletedColumn { get { return this.columnIsDeleted; } }

            /// <summary>
            /// base.Clone builds the new table through CreateInstance and copies the columns into
            /// it. InitVars then points every field at a column of the clone, so for example
            /// NameColumn on the copy is the copy's Name column and not the original's.
            /// </summary>
            public override System.Data.DataTable Clone()
            {
                TestSetDataTable cln = ((TestSetDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            /// <summary>
            /// Used by the base table when it needs a fresh instance, such as while cloning, so the
            /// copy is a TestSetDataTable. Its constructor runs InitClass again before the base
            /// copy logic takes over.
            /// </summary>
            protected override System.Data.DataTable CreateInstance()
            {
                return new TestSetDataTable();
            }

            /// <summary>
            /// Looks up every column by its exact name string. The DataColumnCollection indexer
            /// returns null for a missing name, so a copy lacking, say, Text05 leaves columnText05
            /// null without any error. The names here must match the ones passed to the DataColumn
            /// constructors in InitClass.
            /// </summary>
            internal void InitVars()
            {
                this.columnOwnerId = base.Columns["OwnerId"];
                this.columnAutomationHostId = base.Columns["AutomationHostId"];
                this.columnReleaseId = base.Columns["ReleaseId"];
                this.columnTestRunTypeId = base.Columns["TestRunTypeId"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnIndentLevel = base.Columns["IndentLevel"];
                this.columnExecutionDate = base.Columns["ExecutionDate"];
                this.columnPlannedDate = base.Columns["PlannedDate"];
                this.columnCreationDate = base.Columns["CreationDate"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
                this.columnEstimatedDuration = base.Columns["EstimatedDuration"];
                this.columnActualDuration = base.Columns["ActualDuration"];
                this.columnVisibleYn = base.Columns["VisibleYn"];
                this.columnFolderYn = base.Columns["FolderYn"];
                this.columnExpandedYn = base.Columns["ExpandedYn"];
                this.columnAttachmentsYn = base.Columns["AttachmentsYn"];
                this.columnCountPassed = base.Columns["CountPassed"];
                this.columnCountFailed = base.Columns["CountFailed"];
                this.columnCountCaution = base.Columns["CountCaution"];
                this.columnCountBlocked = base.Columns["CountBlocked"];
                this.columnCountNotRun = base.Columns["CountNotRun"];
                this.columnCountNotApplicable = base.Columns["CountNotApplicable"];
                this.columnExecutionStatusId = base.Columns["ExecutionStatusId"];
                this.columnCreatorName = base.Columns["CreatorName"];
                this.columnOwnerName = base.Columns["OwnerName"];
                this.columnProjectName = base.Columns["ProjectName"];
                this.columnTestSetStatusName = base.Columns["TestSetStatusName"];
                this.columnReleaseVersionNumber = base.Columns["ReleaseVersionNumber"];
                this.columnAutomationHostName = base.Columns["AutomationHostName"];
                this.columnTestRunTypeName = base.Columns["TestRunTypeName"];
                this.columnProjectActiveYn = base.Columns["ProjectActiveYn"];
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
            }

            /// <summary>
            /// Add order fixes each column's ordinal, starting at 0 with OwnerId, so ItemArray
            /// index 4 is Name and index 6 is IndentLevel. Reordering these Add calls changes every
            /// positional read of a row's values.
            /// </summary>
            private void InitClass()
            {
                // The null expression makes this a stored, not computed, column.
                // MappingType.Element writes its value as an XML child element when the DataSet is
                // serialized.
                this.columnOwnerId = new System.Data.DataColumn("OwnerId", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnOwnerId);
                this.columnAutomationHostId = new System.Data.DataColumn("AutomationHostId", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutomationHostId);
                this.columnReleaseId = new System.Data.DataColumn("ReleaseId", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnReleaseId);
                this.columnTestRunTypeId = new System.Data.DataColumn("TestRunTypeId", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnTestRunTypeId);
                // Name and Description are strings; only Name is made non-nullable further down.
                this.columnName = new System.Data.DataColumn("Name", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new System.Data.DataColumn("Description", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                // IndentLevel is typed string, not int, so any sort or comparison on it uses
                // string order, where "10" comes before "9".
                this.columnIndentLevel = new System.Data.DataColumn("IndentLevel", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndentLevel);
                // The four date columns are DateTime. CreationDate and LastUpdateDate reject
                // DBNull; ExecutionDate and PlannedDate may be DBNull.
                this.columnExecutionDate = new System.Data.DataColumn("ExecutionDate", typeof(System.DateTime), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutionDate);
                this.columnPlannedDate = new System.Data.DataColumn("PlannedDate", typeof(System.DateTime), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnPlannedDate);
                this.columnCreationDate = new System.Data.DataColumn("CreationDate", typeof(System.DateTime), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreationDate);
                this.columnLastUpdateDate = new System.Data.DataColumn("LastUpdateDate", typeof(System.DateTime), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                // EstimatedDuration and ActualDuration are plain ints and may be DBNull, so a
                // reader has to test for DBNull before casting.
                this.columnEstimatedDuration = new System.Data.DataColumn("EstimatedDuration", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnEstimatedDuration);
                this.columnActualDuration = new System.Data.DataColumn("ActualDuration", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnActualDuration);
                // The Yn flag columns are strings, not bool. VisibleYn, FolderYn, ExpandedYn and
                // AttachmentsYn are non-nullable; ProjectActiveYn accepts DBNull.
                this.columnVisibleYn = new System.Data.DataColumn("VisibleYn", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnVisibleYn);
                this.columnFolderYn = new System.Data.DataColumn("FolderYn", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnFolderYn);
                this.columnExpandedYn = new System.Data.DataColumn("ExpandedYn", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpandedYn);
                this.columnAttachmentsYn = new System.Data.DataColumn("AttachmentsYn", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttachmentsYn);
                // These six Count columns are ints and accept DBNull. A row with no stored value
                // therefore holds DBNull rather than 0.
                this.columnCountPassed = new System.Data.DataColumn("CountPassed", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnCountPassed);
                this.columnCountFailed = new System.Data.DataColumn("CountFailed", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnCountFailed);
                this.columnCountCaution = new System.Data.DataColumn("CountCaution", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnCountCaution);
                this.columnCountBlocked = new System.Data.DataColumn("CountBlocked", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnCountBlocked);
                this.columnCountNotRun = new System.Data.DataColumn("CountNotRun", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnCountNotRun);
                this.columnCountNotApplicable = new System.Data.DataColumn("CountNotApplicable", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnCountNotApplicable);
                // ExecutionStatusId is an int id; the display string columns that follow are
                // separate columns, and nothing here links them to the id columns.
                this.columnExecutionStatusId = new System.Data.DataColumn("ExecutionStatusId", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutionStatusId);
                // The name and version columns are strings that accept DBNull.
                this.columnCreatorName = new System.Data.DataColumn("CreatorName", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatorName);
                this.columnOwnerName = new System.Data.DataColumn("OwnerName", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnOwnerName);
                this.columnProjectName = new System.Data.DataColumn("ProjectName", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectName);
                this.columnTestSetStatusName = new System.Data.DataColumn("TestSetStatusName", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnTestSetStatusName);
                this.columnReleaseVersionNumber = new System.Data.DataColumn("ReleaseVersionNumber", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnReleaseVersionNumber);
                this.columnAutomationHostName = new System.Data.DataColumn("AutomationHostName", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutomationHostName);
                this.columnTestRunTypeName = new System.Data.DataColumn("TestRunTypeName", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnTestRunTypeName);
                this.columnProjectActiveYn = new System.Data.DataColumn("ProjectActiveYn", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectActiveYn);
                // The numbered Text columns are strings that accept DBNull.
                this.columnText01 = new System.Data.DataColumn("Text01", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnText01);
                this.columnText02 = new System.Data.DataColumn("Text02", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnText02);
                this.columnText03 = new System.Data.DataColumn("Text03", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnText03);
                this.columnText04 = new System.Data.DataColumn("Text04", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnText04);
                this.columnText05 = new System.Data.DataColumn("Text05", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnText05);
                this.columnText06 = new System.Data.DataColumn("Text06", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnText06);
                this.columnText07 = new System.Data.DataColumn("Text07", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnText07);
                this.columnText08 = new System.Data.DataColumn("Text08", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnText08);
                this.columnText09 = new System.Data.DataColumn("Text09", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnText09);
                this.columnText10 = new System.Data.DataColumn("Text10", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnText10);
                // The numbered List columns are ints that accept DBNull, unlike the string Text
                // columns above.
                this.columnList01 = new System.Data.DataColumn("List01", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnList01);
                this.columnList02 = new System.Data.DataColumn("List02", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnList02);
                this.columnList03 = new System.Data.DataColumn("List03", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnList03);
                this.columnList04 = new System.Data.DataColumn("List04", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnList04);
                this.columnList05 = new System.Data.DataColumn("List05", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnList05);
                this.columnList06 = new System.Data.DataColumn("List06", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnList06);
                this.columnList07 = new System.Data.DataColumn("List07", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnList07);
                this.columnList08 = new System.Data.DataColumn("List08", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnList08);
                this.columnList09 = new System.Data.DataColumn("List09", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnList09);
                this.columnList10 = new System.Data.DataColumn("List10", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnList10);
                // HasDiscussionChanged and IsDeleted are the only bool columns in the table.
                this.columnHasDiscussionChanged = new System.Data.DataColumn("HasDiscussionChanged", typeof(bool), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasDiscussionChanged);
                this.columnIsDeleted = new System.Data.DataColumn("IsDeleted", typeof(bool), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsDeleted);
                // These eight columns reject DBNull; the other 46 accept it. Adding a row whose
                // Name is still DBNull throws NoNullAllowedException, so callers must fill all
                // eight before adding the row.
                this.columnName.AllowDBNull = false;
                this.columnIndentLevel.AllowDBNull = false;
                this.columnCreationDate.AllowDBNull = false;
                this.columnLastUpdateDate.AllowDBNull = false;
                this.columnVisibleYn.AllowDBNull = false;
                this.columnFolderYn.AllowDBNull = false;
                this.columnExpandedYn.AllowDBNull = false;
                this.columnAttachmentsYn.AllowDBNull = false;
            }

            /// <summary>
            /// Called by the base table whenever it creates a row, for example from NewRow, so
            /// every row in this table is a TestSetRow.
            /// </summary>
            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder)
            {
                return new TestSetRow(builder);
            }

            /// <summary>
            /// Tells the base table which class its rows are, so arrays of rows that it builds are
            /// typed as TestSetRow.
            /// </summary>
            protected override System.Type GetRowType()
            {
                return typeof(TestSetRow);
            }
        }

        /// <summary>A row of the TestSet table</summary>
        public partial class TestSetRow
        {
            /// <summary>
            /// Holds the owning table as TestSetDataTable, so the row can reach the typed Column
            /// properties without casting Table each time.
            /// </summary>
            private TestSetDataTable tableTestSet;

            /// <summary>
            /// The base constructor has already tied the row to the table behind the builder. The
            /// cast holds when that builder comes from TestSetDataTable.NewRowFromBuilder.
            /// </summary>
            internal TestSetRow(System.Data.DataRowBuilder rb) : base(rb)
            {
                this.tableTestSet = ((TestSetDataTable)(this.Table));
            }
        }
    }
}
