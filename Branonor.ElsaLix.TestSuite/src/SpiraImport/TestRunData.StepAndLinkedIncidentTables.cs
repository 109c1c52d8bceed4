#pragma warning disable 1591

namespace Branonor.ElsaLix.TestSuite.SpiraImport {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class TestRunData : global::System.Data.DataSet {
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class TestRunStepDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunStepRow FindByTestRunStepId(int TestRunStepId) {
                return ((TestRunStepRow)(this.Rows.Find(new object[] {
                            TestRunStepId})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TestRunStepDataTable cln = ((TestRunStepDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TestRunStepDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnTestRunStepId = base.Columns["TestRunStepId"];
                this.columnTestRunId = base.Columns["TestRunId"];
                this.columnTestStepId = base.Columns["TestStepId"];
                this.columnExecutionStatusId = base.Columns["ExecutionStatusId"];
                this.columnDescription = base.Columns["Description"];
                this.columnPosition = base.Columns["Position"];
                this.columnExpectedResult = base.Columns["ExpectedResult"];
                this.columnSampleData = base.Columns["SampleData"];
                this.columnActualResult = base.Columns["ActualResult"];
                this.columnTestCaseId = base.Columns["TestCaseId"];
                this.columnExecutionStatusName = base.Columns["ExecutionStatusName"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnTestRunStepId = new global::System.Data.DataColumn("TestRunStepId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTestRunStepId);
                this.columnTestRunId = new global::System.Data.DataColumn("TestRunId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTestRunId);
                this.columnTestStepId = new global::System.Data.DataColumn("TestStepId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTestStepId);
                this.columnExecutionStatusId = new global::System.Data.DataColumn("ExecutionStatusId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutionStatusId);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnPosition = new global::System.Data.DataColumn("Position", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPosition);
                this.columnExpectedResult = new global::System.Data.DataColumn("ExpectedResult", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpectedResult);
                this.columnSampleData = new global::System.Data.DataColumn("SampleData", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSampleData);
                this.columnActualResult = new global::System.Data.DataColumn("ActualResult", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnActualResult);
                this.columnTestCaseId = new global::System.Data.DataColumn("TestCaseId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTestCaseId);
                this.columnExecutionStatusName = new global::System.Data.DataColumn("ExecutionStatusName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutionStatusName);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("pkTestRunStep", new global::System.Data.DataColumn[] {
                                this.columnTestRunStepId}, true));
                this.columnTestRunStepId.AutoIncrement = true;
                this.columnTestRunStepId.AutoIncrementSeed = -1;
                this.columnTestRunStepId.AutoIncrementStep = -1;
                this.columnTestRunStepId.AllowDBNull = false;
                this.columnTestRunStepId.ReadOnly = true;
                this.columnTestRunStepId.Unique = true;
                this.columnTestRunId.AllowDBNull = false;
                this.columnExecutionStatusId.AllowDBNull = false;
                this.columnDescription.AllowDBNull = false;
                this.columnPosition.AllowDBNull = false;
                this.columnExecutionStatusName.ReadOnly = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunStepRow NewTestRunStepRow() {
                return ((TestRunStepRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TestRunStepRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TestRunStepRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.cm != null)) {
                    this.cm(this, new TestRunStepRowChangeEvent(((TestRunStepRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.cl != null)) {
                    this.cl(this, new TestRunStepRowChangeEvent(((TestRunStepRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.co != null)) {
                    this.co(this, new TestRunStepRowChangeEvent(((TestRunStepRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.cn != null)) {
                    this.cn(this, new TestRunStepRowChangeEvent(((TestRunStepRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTestRunStepRow(TestRunStepRow row) {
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
                attribute2.FixedValue = "TestRunStepDataTable";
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
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class LinkedIncidentDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnTestRunStepId;
            
            private global::System.Data.DataColumn columnPriorityId;
            
            private global::System.Data.DataColumn columnSeverityId;
            
            private global::System.Data.DataColumn columnIncidentTypeId;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnText01;
            
            private global::System.Data.DataColumn columnText02;
            
            private global::System.Data.DataColumn columnText03;
            
            private global::System.Data.DataColumn columnText04;
            
            private global::System.Data.DataColumn columnText05;
            
            private global::System.Data.DataColumn columnText06;
            
            private global::System.Data.DataColumn columnText07;
            
            private global::System.Data.DataColumn columnText08;
            
            private global::System.Data.DataColumn columnText09;
            
            private global::System.Data.DataColumn columnText10;
            
            private global::System.Data.DataColumn columnList01;
            
            private global::System.Data.DataColumn columnList02;
            
            private global::System.Data.DataColumn columnList03;
            
            private global::System.Data.DataColumn columnList04;
            
            private global::System.Data.DataColumn columnList05;
            
            private global::System.Data.DataColumn columnList06;
            
            private global::System.Data.DataColumn columnList07;
            
            private global::System.Data.DataColumn columnList08;
            
            private global::System.Data.DataColumn columnList09;
            
            private global::System.Data.DataColumn columnList10;

            private global::Branonor.ElsaLix.TestSuite.SpiraImport.TestRunData.LinkedIncidentRowChangeEventHandler LinkedIncidentRowChangingDelegate;
            
            private global::Branonor.ElsaLix.TestSuite.SpiraImport.TestRunData.LinkedIncidentRowChangeEventHandler LinkedIncidentRowChangedDelegate;
            
            private global::Branonor.ElsaLix.TestSuite.SpiraImport.TestRunData.LinkedIncidentRowChangeEventHandler LinkedIncidentRowDeletingDelegate;
            
            private global::Branonor.ElsaLix.TestSuite.SpiraImport.TestRunData.LinkedIncidentRowChangeEventHandler LinkedIncidentRowDeletedDelegate;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public LinkedIncidentDataTable() {
                this.TableName = "LinkedIncident";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal LinkedIncidentDataTable(global::System.Data.DataTable table) {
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
            protected LinkedIncidentDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
            public global::System.Data.DataColumn PriorityIdColumn {
                get {
                    return this.columnPriorityId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SeverityIdColumn {
                get {
                    return this.columnSeverityId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IncidentTypeIdColumn {
                get {
                    return this.columnIncidentTypeId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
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
            public LinkedIncidentRow this[int index] {
                get {
                    return ((LinkedIncidentRow)(this.Rows[index]));
                }
            }

            public event LinkedIncidentRowChangeEventHandler LinkedIncidentRowChanging {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.LinkedIncidentRowChangingDelegate = ((LinkedIncidentRowChangeEventHandler)(global::System.Delegate.Combine(this.LinkedIncidentRowChangingDelegate, value)));
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.LinkedIncidentRowChangingDelegate = ((LinkedIncidentRowChangeEventHandler)(global::System.Delegate.Remove(this.LinkedIncidentRowChangingDelegate, value)));
                }
            }

            public event LinkedIncidentRowChangeEventHandler LinkedIncidentRowChanged {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.LinkedIncidentRowChangedDelegate = ((LinkedIncidentRowChangeEventHandler)(global::System.Delegate.Combine(this.LinkedIncidentRowChangedDelegate, value)));
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.LinkedIncidentRowChangedDelegate = ((LinkedIncidentRowChangeEventHandler)(global::System.Delegate.Remove(this.LinkedIncidentRowChangedDelegate, value)));
                }
            }

            public event LinkedIncidentRowChangeEventHandler LinkedIncidentRowDeleting {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.LinkedIncidentRowDeletingDelegate = ((LinkedIncidentRowChangeEventHandler)(global::System.Delegate.Combine(this.LinkedIncidentRowDeletingDelegate, value)));
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.LinkedIncidentRowDeletingDelegate = ((LinkedIncidentRowChangeEventHandler)(global::System.Delegate.Remove(this.LinkedIncidentRowDeletingDelegate, value)));
                }
            }

            public event LinkedIncidentRowChangeEventHandler LinkedIncidentRowDeleted {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.LinkedIncidentRowDeletedDelegate = ((LinkedIncidentRowChangeEventHandler)(global::System.Delegate.Combine(this.LinkedIncidentRowDeletedDelegate, value)));
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.LinkedIncidentRowDeletedDelegate = ((LinkedIncidentRowChangeEventHandler)(global::System.Delegate.Remove(this.LinkedIncidentRowDeletedDelegate, value)));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddLinkedIncidentRow(LinkedIncidentRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public LinkedIncidentRow AddLinkedIncidentRow(TestRunStepRow parentTestRunStepRowByfkTestRunStepLinkedIncident, int PriorityId, int SeverityId, int IncidentTypeId, string Name, string Text01, string Text02, string Text03, string Text04, string Text05, string Text06, string Text07, string Text08, string Text09, string Text10, int List01, int List02, int List03, int List04, int List05, int List06, int List07, int List08, int List09, int List10) {
                LinkedIncidentRow rowLinkedIncidentRow = ((LinkedIncidentRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        PriorityId,
                        SeverityId,
                        IncidentTypeId,
                        Name,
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
                if ((parentTestRunStepRowByfkTestRunStepLinkedIncident != null)) {
                    columnValuesArray[0] = parentTestRunStepRowByfkTestRunStepLinkedIncident[0];
                }
                rowLinkedIncidentRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowLinkedIncidentRow);
                return rowLinkedIncidentRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                LinkedIncidentDataTable cln = ((LinkedIncidentDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new LinkedIncidentDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnTestRunStepId = base.Columns["TestRunStepId"];
                this.columnPriorityId = base.Columns["PriorityId"];
                this.columnSeverityId = base.Columns["SeverityId"];
                this.columnIncidentTypeId = base.Columns["IncidentTypeId"];
                this.columnName = base.Columns["Name"];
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
                this.columnTestRunStepId = new global::System.Data.DataColumn("TestRunStepId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTestRunStepId);
                this.columnPriorityId = new global::System.Data.DataColumn("PriorityId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPriorityId);
                this.columnSeverityId = new global::System.Data.DataColumn("SeverityId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSeverityId);
                this.columnIncidentTypeId = new global::System.Data.DataColumn("IncidentTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIncidentTypeId);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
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
                this.columnTestRunStepId.AllowDBNull = false;
                this.columnIncidentTypeId.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public LinkedIncidentRow NewLinkedIncidentRow() {
                return ((LinkedIncidentRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new LinkedIncidentRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(LinkedIncidentRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.LinkedIncidentRowChangedDelegate != null)) {
                    this.LinkedIncidentRowChangedDelegate(this, new LinkedIncidentRowChangeEvent(((LinkedIncidentRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.LinkedIncidentRowChangingDelegate != null)) {
                    this.LinkedIncidentRowChangingDelegate(this, new LinkedIncidentRowChangeEvent(((LinkedIncidentRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.LinkedIncidentRowDeletedDelegate != null)) {
                    this.LinkedIncidentRowDeletedDelegate(this, new LinkedIncidentRowChangeEvent(((LinkedIncidentRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.LinkedIncidentRowDeletingDelegate != null)) {
                    this.LinkedIncidentRowDeletingDelegate(this, new LinkedIncidentRowChangeEvent(((LinkedIncidentRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveLinkedIncidentRow(LinkedIncidentRow row) {
                this.Rows.Remove(row);
            }
        }
    }
}

#pragma warning restore 1591
