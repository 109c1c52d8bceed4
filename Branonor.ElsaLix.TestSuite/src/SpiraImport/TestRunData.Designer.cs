namespace Branonor.ElsaLix.TestSuite.SpiraImport {
    
    
    public partial class TestRunData : global::System.Data.DataSet {
        public partial class TestRunDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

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
            public TestRunRow this[int index] {
                get {
                    return ((TestRunRow)(this.Rows[index]));
                }
            }
            
            public event TestRunRowChangeEventHandler TestRunRowChanging;
            
            public event TestRunRowChangeEventHandler TestRunRowChanged;
            
            public event TestRunRowChangeEventHandler TestRunRowDeleting;
            
            public event TestRunRowChangeEventHandler TestRunRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTestRunRow(TestRunRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunRow AddTestRunRow(string Name, string Description, int TestCaseId, int TestRunTypeId, int TesterId, int ExecutionStatusId, int ReleaseId, int EstimatedDuration, int ActualDuration, System.DateTime StartDate, System.DateTime EndDate, string RunnerName, string RunnerTestName, int RunnerAssertCount, 
                        string RunnerMessage, string RunnerStackTrace, string TestRunTypeName, string TesterName, string ExecutionStatusName, string ReleaseName, string ReleaseVersionNumber, string Text01, string Text02, string Text03, string Text04, string Text05, string Text06, string Text07, string Text08, string Text09, 
                        string Text10, int List01, int List02, int List03, int List04, int List05, int List06, int List07, int List08, int List09, int List10) {
                TestRunRow rowTestRunRow = ((TestRunRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        Name,
                        Description,
                        TestCaseId,
                        TestRunTypeId,
                        TesterId,
                        ExecutionStatusId,
                        ReleaseId,
                        EstimatedDuration,
                        ActualDuration,
                        StartDate,
                        EndDate,
                        RunnerName,
                        RunnerTestName,
                        RunnerAssertCount,
                        RunnerMessage,
                        RunnerStackTrace,
                        TestRunTypeName,
                        TesterName,
                        ExecutionStatusName,
                        ReleaseName,
                        ReleaseVersionNumber,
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
                rowTestRunRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowTestRunRow);
                return rowTestRunRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunRow FindByTestRunId(int TestRunId) {
                return ((TestRunRow)(this.Rows.Find(new object[] {
                            TestRunId})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TestRunDataTable cln = ((TestRunDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TestRunDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnTestRunId = base.Columns["TestRunId"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnTestCaseId = base.Columns["TestCaseId"];
                this.columnTestRunTypeId = base.Columns["TestRunTypeId"];
                this.columnTesterId = base.Columns["TesterId"];
                this.columnExecutionStatusId = base.Columns["ExecutionStatusId"];
                this.columnReleaseId = base.Columns["ReleaseId"];
                this.columnEstimatedDuration = base.Columns["EstimatedDuration"];
                this.columnActualDuration = base.Columns["ActualDuration"];
                this.columnStartDate = base.Columns["StartDate"];
                this.columnEndDate = base.Columns["EndDate"];
                this.columnRunnerName = base.Columns["RunnerName"];
                this.columnRunnerTestName = base.Columns["RunnerTestName"];
                this.columnRunnerAssertCount = base.Columns["RunnerAssertCount"];
                this.columnRunnerMessage = base.Columns["RunnerMessage"];
                this.columnRunnerStackTrace = base.Columns["RunnerStackTrace"];
                this.columnTestRunTypeName = base.Columns["TestRunTypeName"];
                this.columnTesterName = base.Columns["TesterName"];
                this.columnExecutionStatusName = base.Columns["ExecutionStatusName"];
                this.columnReleaseName = base.Columns["ReleaseName"];
                this.columnReleaseVersionNumber = base.Columns["ReleaseVersionNumber"];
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
                this.columnTestRunId = new global::System.Data.DataColumn("TestRunId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTestRunId);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnTestCaseId = new global::System.Data.DataColumn("TestCaseId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTestCaseId);
                this.columnTestRunTypeId = new global::System.Data.DataColumn("TestRunTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTestRunTypeId);
                this.columnTesterId = new global::System.Data.DataColumn("TesterId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTesterId);
                this.columnExecutionStatusId = new global::System.Data.DataColumn("ExecutionStatusId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutionStatusId);
                this.columnReleaseId = new global::System.Data.DataColumn("ReleaseId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReleaseId);
                this.columnEstimatedDuration = new global::System.Data.DataColumn("EstimatedDuration", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEstimatedDuration);
                this.columnActualDuration = new global::System.Data.DataColumn("ActualDuration", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnActualDuration);
                this.columnStartDate = new global::System.Data.DataColumn("StartDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStartDate);
                this.columnEndDate = new global::System.Data.DataColumn("EndDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndDate);
                this.columnRunnerName = new global::System.Data.DataColumn("RunnerName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRunnerName);
                this.columnRunnerTestName = new global::System.Data.DataColumn("RunnerTestName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRunnerTestName);
                this.columnRunnerAssertCount = new global::System.Data.DataColumn("RunnerAssertCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRunnerAssertCount);
                this.columnRunnerMessage = new global::System.Data.DataColumn("RunnerMessage", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRunnerMessage);
                this.columnRunnerStackTrace = new global::System.Data.DataColumn("RunnerStackTrace", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRunnerStackTrace);
                this.columnTestRunTypeName = new global::System.Data.DataColumn("TestRunTypeName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTestRunTypeName);
                this.columnTesterName = new global::System.Data.DataColumn("TesterName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTesterName);
                this.columnExecutionStatusName = new global::System.Data.DataColumn("ExecutionStatusName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutionStatusName);
                this.columnReleaseName = new global::System.Data.DataColumn("ReleaseName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReleaseName);
                this.columnReleaseVersionNumber = new global::System.Data.DataColumn("ReleaseVersionNumber", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReleaseVersionNumber);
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
                this.Constraints.Add(new global::System.Data.UniqueConstraint("pkTestRun", new global::System.Data.DataColumn[] {
                                this.columnTestRunId}, true));
                this.columnTestRunId.AutoIncrement = true;
                this.columnTestRunId.AutoIncrementSeed = -1;
                this.columnTestRunId.AutoIncrementStep = -1;
                this.columnTestRunId.AllowDBNull = false;
                this.columnTestRunId.ReadOnly = true;
                this.columnTestRunId.Unique = true;
                this.columnName.AllowDBNull = false;
                this.columnTestCaseId.AllowDBNull = false;
                this.columnTestRunTypeId.AllowDBNull = false;
                this.columnTesterId.AllowDBNull = false;
                this.columnExecutionStatusId.AllowDBNull = false;
                this.columnActualDuration.ReadOnly = true;
                this.columnStartDate.AllowDBNull = false;
                this.columnTestRunTypeName.ReadOnly = true;
                this.columnTesterName.ReadOnly = true;
                this.columnExecutionStatusName.ReadOnly = true;
                this.columnReleaseName.ReadOnly = true;
                this.columnReleaseVersionNumber.ReadOnly = true;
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
            public TestRunRow NewTestRunRow() {
                return ((TestRunRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TestRunRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TestRunRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TestRunRowChanged != null)) {
                    this.TestRunRowChanged(this, new TestRunRowChangeEvent(((TestRunRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TestRunRowChanging != null)) {
                    this.TestRunRowChanging(this, new TestRunRowChangeEvent(((TestRunRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TestRunRowDeleted != null)) {
                    this.TestRunRowDeleted(this, new TestRunRowChangeEvent(((TestRunRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TestRunRowDeleting != null)) {
                    this.TestRunRowDeleting(this, new TestRunRowChangeEvent(((TestRunRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTestRunRow(TestRunRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                TestRunData ds = new TestRunData();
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
                attribute2.FixedValue = "TestRunDataTable";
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
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TestRunStepDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnTestRunStepId;
            
            private global::System.Data.DataColumn columnTestRunId;
            
            private global::System.Data.DataColumn columnTestStepId;
            
            private global::System.Data.DataColumn columnExecutionStatusId;
            
            private global::System.Data.DataColumn columnDescription;
            
            private global::System.Data.DataColumn columnPosition;
            
            private global::System.Data.DataColumn columnExpectedResult;
            
            private global::System.Data.DataColumn columnSampleData;
            
            private global::System.Data.DataColumn columnActualResult;
            
            private global::System.Data.DataColumn columnTestCaseId;
            
            private global::System.Data.DataColumn columnExecutionStatusName;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunStepDataTable() {
                this.TableName = "TestRunStep";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TestRunStepDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TestRunStepDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TestRunStepIdColumn {
                get {
                    return this.columnTestRunStepId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TestRunIdColumn {
                get {
                    return this.columnTestRunId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TestStepIdColumn {
                get {
                    return this.columnTestStepId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ExecutionStatusIdColumn {
                get {
                    return this.columnExecutionStatusId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PositionColumn {
                get {
                    return this.columnPosition;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ExpectedResultColumn {
                get {
                    return this.columnExpectedResult;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SampleDataColumn {
                get {
                    return this.columnSampleData;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ActualResultColumn {
                get {
                    return this.columnActualResult;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TestCaseIdColumn {
                get {
                    return this.columnTestCaseId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ExecutionStatusNameColumn {
                get {
                    return this.columnExecutionStatusName;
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
            public TestRunStepRow this[int index] {
                get {
                    return ((TestRunStepRow)(this.Rows[index]));
                }
            }
            
            public event TestRunStepRowChangeEventHandler TestRunStepRowChanging;
            
            public event TestRunStepRowChangeEventHandler TestRunStepRowChanged;
            
            public event TestRunStepRowChangeEventHandler TestRunStepRowDeleting;
            
            public event TestRunStepRowChangeEventHandler TestRunStepRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTestRunStepRow(TestRunStepRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunStepRow AddTestRunStepRow(TestRunRow parentTestRunRowByfkTestRunTestRunStep, int TestStepId, int ExecutionStatusId, string Description, int Position, string ExpectedResult, string SampleData, string ActualResult, int TestCaseId, string ExecutionStatusName) {
                TestRunStepRow rowTestRunStepRow = ((TestRunStepRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        null,
                        TestStepId,
                        ExecutionStatusId,
                        Description,
                        Position,
                        ExpectedResult,
                        SampleData,
                        ActualResult,
                        TestCaseId,
                        ExecutionStatusName};
                if ((parentTestRunRowByfkTestRunTestRunStep != null)) {
                    columnValuesArray[1] = parentTestRunRowByfkTestRunTestRunStep[0];
                }
                rowTestRunStepRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowTestRunStepRow);
                return rowTestRunStepRow;
            }
        }
    }
}
