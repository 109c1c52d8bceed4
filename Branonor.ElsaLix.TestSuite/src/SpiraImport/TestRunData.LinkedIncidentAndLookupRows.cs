namespace Branonor.ElsaLix.TestSuite.SpiraImport {
    using System.Data;
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class TestRunData : DataSet {
        /// <summary>
        /// Handler signature for ExecutionStatus row events. e gives both the row and the
        /// DataRowAction.
        /// </summary>
        public delegate void ExecutionStatusRowChangeEventHandler(object sender, ExecutionStatusRowChangeEvent e);
        
        /// <summary>
        /// Handler signature for LinkedIncident row events. It receives
        /// LinkedIncidentRowChangeEvent.
        /// </summary>
        public delegate void LinkedIncidentRowChangeEventHandler(object sender, LinkedIncidentRowChangeEvent e);
        
        /// <summary>
        /// Handler signature for Release row events. e carries the changed ReleaseRow.
        /// </summary>
        public delegate void ReleaseRowChangeEventHandler(object sender, ReleaseRowChangeEvent e);
        
        /// <summary>
        /// Handler signature for TestRun row events. e carries the changed TestRunRow.
        /// </summary>
        public delegate void TestRunRowChangeEventHandler(object sender, TestRunRowChangeEvent e);
        
        /// <summary>
        /// Handler signature for TestRunStep row events. e carries the changed TestRunStepRow.
        /// </summary>
        public delegate void TestRunStepRowChangeEventHandler(object sender, TestRunStepRowChangeEvent e);
        
        /// <summary>
        /// Handler signature for TestRunType row events. e carries the changed TestRunTypeRow.
        /// </summary>
        public delegate void TestRunTypeRowChangeEventHandler(object sender, TestRunTypeRowChangeEvent e);
        
        /// <summary>
        /// Handler signature for User row events. e carries the changed UserRow.
        /// </summary>
        public delegate void UserRowChangeEventHandler(object sender, UserRowChangeEvent e);
        
        public partial class LinkedIncidentRow : DataRow {
            
            
            /// <summary>
            /// DebuggerNonUserCode makes the debugger step over this accessor when only user code
            /// is being debugged. A breakpoint inside it may be skipped under that setting.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SeverityId {
                get {
                    try {
                        // Reading a DBNull cell as int throws InvalidCastException. The catch
                        // rethrows it as StrongTypingException with the column and table named,
                        // and keeps the original as the inner exception. Call IsSeverityIdNull()
                        // first when the value may be absent.
                        return ((int)(this[this.tableLinkedIncident.SeverityIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'SeverityId\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    // Assignment goes through the DataRow indexer, so column change events fire
                    // and constraints on the column are checked. Inside BeginEdit the checks wait
                    // until EndEdit.
                    this[this.tableLinkedIncident.SeverityIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int IncidentTypeId {
                get {
                    // This getter has no catch, unlike SeverityId. A DBNull here reaches the
                    // caller as a plain InvalidCastException, not a StrongTypingException, so
                    // handlers that catch only StrongTypingException will not see it.
                    return ((int)(this[this.tableLinkedIncident.IncidentTypeIdColumn]));
                }
                set {
                    this[this.tableLinkedIncident.IncidentTypeIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    // The direct cast means a DBNull in Name throws InvalidCastException with no
                    // column name in the message.
                    return ((string)(this[this.tableLinkedIncident.NameColumn]));
                }
                set {
                    this[this.tableLinkedIncident.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text01 {
                get {
                    try {
                        // Same null rule as SeverityId: DBNull becomes StrongTypingException.
                        // Text01 to Text10 all follow this pattern, each with its own
                        // IsTextNNNull/SetTextNNNull pair.
                        return ((string)(this[this.tableLinkedIncident.Text01Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'Text01\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    // Assigning null (not DBNull) is handed to the DataRow indexer as is. The
                    // Is/Set null helpers work only with DBNull.
                    this[this.tableLinkedIncident.Text01Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text02 {
                get {
                    try {
                        return ((string)(this[this.tableLinkedIncident.Text02Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'Text02\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.Text02Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text03 {
                get {
                    try {
                        return ((string)(this[this.tableLinkedIncident.Text03Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'Text03\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.Text03Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text04 {
                get {
                    try {
                        return ((string)(this[this.tableLinkedIncident.Text04Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'Text04\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.Text04Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text05 {
                get {
                    try {
                        return ((string)(this[this.tableLinkedIncident.Text05Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'Text05\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.Text05Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text06 {
                get {
                    try {
                        return ((string)(this[this.tableLinkedIncident.Text06Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'Text06\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.Text06Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text07 {
                get {
                    try {
                        return ((string)(this[this.tableLinkedIncident.Text07Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'Text07\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.Text07Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text08 {
                get {
                    try {
                        return ((string)(this[this.tableLinkedIncident.Text08Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'Text08\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.Text08Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text09 {
                get {
                    try {
                        return ((string)(this[this.tableLinkedIncident.Text09Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'Text09\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.Text09Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text10 {
                get {
                    try {
                        return ((string)(this[this.tableLinkedIncident.Text10Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'Text10\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.Text10Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List01 {
                get {
                    try {
                        // List01 to List10 hold int values. A DBNull cell throws
                        // StrongTypingException here, so test IsListNNNull() first. For example,
                        // after SetList03Null(), IsList03Null() is true and List03 throws.
                        return ((int)(this[this.tableLinkedIncident.List01Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'List01\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    // The int is boxed and stored through the indexer, so change events and
                    // constraint checks run as for any column.
                    this[this.tableLinkedIncident.List01Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List02 {
                get {
                    try {
                        return ((int)(this[this.tableLinkedIncident.List02Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'List02\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.List02Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List03 {
                get {
                    try {
                        return ((int)(this[this.tableLinkedIncident.List03Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'List03\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.List03Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List04 {
                get {
                    try {
                        return ((int)(this[this.tableLinkedIncident.List04Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'List04\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.List04Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List05 {
                get {
                    try {
                        return ((int)(this[this.tableLinkedIncident.List05Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'List05\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.List05Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List06 {
                get {
                    try {
                        return ((int)(this[this.tableLinkedIncident.List06Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'List06\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.List06Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List07 {
                get {
                    try {
                        return ((int)(this[this.tableLinkedIncident.List07Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'List07\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.List07Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List08 {
                get {
                    try {
                        return ((int)(this[this.tableLinkedIncident.List08Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'List08\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.List08Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List09 {
                get {
                    try {
                        return ((int)(this[this.tableLinkedIncident.List09Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'List09\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.List09Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List10 {
                get {
                    try {
                        return ((int)(this[this.tableLinkedIncident.List10Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'List10\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.List10Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunStepRow TestRunStepRow {
                get {
                    // The relation is looked up by its name string on every access. Renaming the
                    // relation in the dataset without changing this string breaks the lookup.
                    // GetParentRow returns null when no TestRunStep row matches this row's key.
                    return ((TestRunStepRow)(this.GetParentRow(this.Table.ParentRelations["fkTestRunStepLinkedIncident"])));
                }
                set {
                    // SetParentRow writes the parent's key values into this row's columns of the
                    // relation. It is an edit of this row, so it is subject to the same constraint
                    // checks and change events as a direct column assignment.
                    this.SetParentRow(value, this.Table.ParentRelations["fkTestRunStepLinkedIncident"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPriorityIdNull() {
                // The result is true only when the cell holds DBNull. Use it to guard reads of the
                // column's value.
                return this.IsNull(this.tableLinkedIncident.PriorityIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPriorityIdNull() {
                // Convert.DBNull is DBNull.Value. After this call, IsPriorityIdNull() returns
                // true.
                this[this.tableLinkedIncident.PriorityIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSeverityIdNull() {
                return this.IsNull(this.tableLinkedIncident.SeverityIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSeverityIdNull() {
                // After this, IsSeverityIdNull() returns true, and reading SeverityId throws
                // StrongTypingException until an int is assigned again.
                this[this.tableLinkedIncident.SeverityIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText01Null() {
                // Pairs with Text01: true here means the Text01 getter would throw.
                return this.IsNull(this.tableLinkedIncident.Text01Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText01Null() {
                // Clears Text01 to DBNull. The row's other Text and List columns are left
                // unchanged.
                this[this.tableLinkedIncident.Text01Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText02Null() {
                return this.IsNull(this.tableLinkedIncident.Text02Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText02Null() {
                this[this.tableLinkedIncident.Text02Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText03Null() {
                return this.IsNull(this.tableLinkedIncident.Text03Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText03Null() {
                this[this.tableLinkedIncident.Text03Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText04Null() {
                return this.IsNull(this.tableLinkedIncident.Text04Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText04Null() {
                this[this.tableLinkedIncident.Text04Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText05Null() {
                return this.IsNull(this.tableLinkedIncident.Text05Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText05Null() {
                this[this.tableLinkedIncident.Text05Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText06Null() {
                return this.IsNull(this.tableLinkedIncident.Text06Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText06Null() {
                this[this.tableLinkedIncident.Text06Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText07Null() {
                return this.IsNull(this.tableLinkedIncident.Text07Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText07Null() {
                this[this.tableLinkedIncident.Text07Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText08Null() {
                return this.IsNull(this.tableLinkedIncident.Text08Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText08Null() {
                this[this.tableLinkedIncident.Text08Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText09Null() {
                return this.IsNull(this.tableLinkedIncident.Text09Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText09Null() {
                this[this.tableLinkedIncident.Text09Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText10Null() {
                return this.IsNull(this.tableLinkedIncident.Text10Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText10Null() {
                this[this.tableLinkedIncident.Text10Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList01Null() {
                // Pairs with List01: true here means the List01 getter would throw rather than
                // return a default such as 0.
                return this.IsNull(this.tableLinkedIncident.List01Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList01Null() {
                // This stores DBNull, which is different from storing 0. Afterwards IsList01Null()
                // is true, whereas after List01 = 0 it would be false.
                this[this.tableLinkedIncident.List01Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList02Null() {
                return this.IsNull(this.tableLinkedIncident.List02Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList02Null() {
                this[this.tableLinkedIncident.List02Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList03Null() {
                return this.IsNull(this.tableLinkedIncident.List03Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList03Null() {
                this[this.tableLinkedIncident.List03Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList04Null() {
                return this.IsNull(this.tableLinkedIncident.List04Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList04Null() {
                this[this.tableLinkedIncident.List04Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList05Null() {
                return this.IsNull(this.tableLinkedIncident.List05Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList05Null() {
                this[this.tableLinkedIncident.List05Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList06Null() {
                return this.IsNull(this.tableLinkedIncident.List06Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList06Null() {
                this[this.tableLinkedIncident.List06Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList07Null() {
                return this.IsNull(this.tableLinkedIncident.List07Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList07Null() {
                this[this.tableLinkedIncident.List07Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList08Null() {
                return this.IsNull(this.tableLinkedIncident.List08Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList08Null() {
                this[this.tableLinkedIncident.List08Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList09Null() {
                return this.IsNull(this.tableLinkedIncident.List09Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList09Null() {
                this[this.tableLinkedIncident.List09Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList10Null() {
                return this.IsNull(this.tableLinkedIncident.List10Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList10Null() {
                this[this.tableLinkedIncident.List10Column] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        /// Argument for LinkedIncidentRowChangeEventHandler. Action tells which DataRowAction, such
        /// as Add, Change or Delete, raised the event for Row.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class LinkedIncidentRowChangeEvent : global::System.EventArgs {
            
            private LinkedIncidentRow eventRow;
            
            private DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public LinkedIncidentRowChangeEvent(LinkedIncidentRow row, DataRowAction action) {
                // Both fields are set only here and exposed read-only. Row is the live row, so a
                // handler sees any later edits to it.
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public LinkedIncidentRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Typed row for the ExecutionStatus table. Each property reads or writes one column
        /// through the cached typed table.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ExecutionStatusRow : DataRow {
            
            private ExecutionStatusDataTable tableExecutionStatus;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ExecutionStatusRow(DataRowBuilder rb) : 
                    base(rb) {
                // The typed table is cast and cached once per row, so the column accessors below
                // avoid repeated casts. The cast throws InvalidCastException if the builder comes
                // from a table of another type. The constructor is internal, so rows are created
                // through the table's own row factory.
                this.tableExecutionStatus = ((ExecutionStatusDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ExecutionStatusId {
                get {
                    // There is no null guard: a DBNull key cell throws InvalidCastException here.
                    return ((int)(this[this.tableExecutionStatus.ExecutionStatusIdColumn]));
                }
                set {
                    this[this.tableExecutionStatus.ExecutionStatusIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableExecutionStatus.NameColumn]));
                }
                set {
                    this[this.tableExecutionStatus.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ActiveYn {
                get {
                    // The value is returned as stored text with no check of its content. Any
                    // string the column accepts comes back as is.
                    return ((string)(this[this.tableExecutionStatus.ActiveYnColumn]));
                }
                set {
                    this[this.tableExecutionStatus.ActiveYnColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunRow TestRunRow {
                get {
                    // Through fkTestRunExecutionStatus, the TestRun table is the parent side for
                    // this row. The getter returns the one TestRun row whose key matches, or null
                    // when none does.
                    return ((TestRunRow)(this.GetParentRow(this.Table.ParentRelations["fkTestRunExecutionStatus"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["fkTestRunExecutionStatus"]);
                }
            }
        }
        
        /// <summary>
        /// Event data for ExecutionStatus row changes. It carries the affected row and the
        /// DataRowAction.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ExecutionStatusRowChangeEvent : global::System.EventArgs {
            
            private ExecutionStatusRow eventRow;
            
            private DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExecutionStatusRowChangeEvent(ExecutionStatusRow row, DataRowAction action) {
                // The row and action are stored once, and the class exposes no setters.
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExecutionStatusRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Typed row for the TestRunType table. Its columns are TestRunTypeId, Name and ActiveYn,
        /// plus the link to TestRun.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TestRunTypeRow : DataRow {
            
            private TestRunTypeDataTable tableTestRunType;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TestRunTypeRow(DataRowBuilder rb) : 
                    base(rb) {
                // The typed table reference is cached here for the TestRunType column accessors.
                // The internal constructor keeps row creation inside the table.
                this.tableTestRunType = ((TestRunTypeDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TestRunTypeId {
                get {
                    // There is no catch here, so a DBNull in TestRunTypeId throws
                    // InvalidCastException directly.
                    return ((int)(this[this.tableTestRunType.TestRunTypeIdColumn]));
                }
                set {
                    this[this.tableTestRunType.TestRunTypeIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableTestRunType.NameColumn]));
                }
                set {
                    this[this.tableTestRunType.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ActiveYn {
                get {
                    // Stored and returned as a plain string, with no conversion. Null cells throw
                    // InvalidCastException.
                    return ((string)(this[this.tableTestRunType.ActiveYnColumn]));
                }
                set {
                    this[this.tableTestRunType.ActiveYnColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunRow TestRunRow {
                get {
                    // Same pattern as above, through fkTestRunTestRunType. The result is null when
                    // no TestRun row matches this row's key.
                    return ((TestRunRow)(this.GetParentRow(this.Table.ParentRelations["fkTestRunTestRunType"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["fkTestRunTestRunType"]);
                }
            }
        }
        
        /// <summary>
        /// Event data for TestRunType row changes. It holds the row and the action that raised the
        /// event.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TestRunTypeRowChangeEvent : global::System.EventArgs {
            
            private TestRunTypeRow eventRow;
            
            private DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunTypeRowChangeEvent(TestRunTypeRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunTypeRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Typed row for the User table. It is linked to TestRun through fkTestRunTester.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class UserRow : DataRow {
            
            private UserDataTable tableUser;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal UserRow(DataRowBuilder rb) : 
                    base(rb) {
                // The UserDataTable is cached for the column accessors. A builder from any other
                // table type makes this cast throw.
                this.tableUser = ((UserDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int UserId {
                get {
                    // There is no null guard: a DBNull UserId throws InvalidCastException.
                    return ((int)(this[this.tableUser.UserIdColumn]));
                }
                set {
                    this[this.tableUser.UserIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    // A direct string cast, so a DBNull Name throws InvalidCastException.
                    return ((string)(this[this.tableUser.NameColumn]));
                }
                set {
                    this[this.tableUser.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ActiveYn {
                get {
                    return ((string)(this[this.tableUser.ActiveYnColumn]));
                }
                set {
                    this[this.tableUser.ActiveYnColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunRow TestRunRow {
                get {
                    // The relation used here is fkTestRunTester, even though the property is named
                    // TestRunRow. Code that looks the relation up by the property name will not
                    // find it.
                    return ((TestRunRow)(this.GetParentRow(this.Table.ParentRelations["fkTestRunTester"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["fkTestRunTester"]);
                }
            }
        }
        
        /// <summary>
        /// Event data for User row changes. Row and Action are fixed when the event is constructed.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class UserRowChangeEvent : global::System.EventArgs {
            
            private UserRow eventRow;
            
            private DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UserRowChangeEvent(UserRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UserRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Typed row for the Release table. It is linked to TestRun through fkTestRunRelease.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ReleaseRow : DataRow {
            
            private ReleaseDataTable tableRelease;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ReleaseRow(DataRowBuilder rb) : 
                    base(rb) {
                // The ReleaseDataTable is cached once. Every accessor in this row depends on this
                // field being set before use.
                this.tableRelease = ((ReleaseDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ReleaseId {
                get {
                    // ReleaseId is read with a direct int cast. A DBNull cell throws
                    // InvalidCastException.
                    return ((int)(this[this.tableRelease.ReleaseIdColumn]));
                }
                set {
                    this[this.tableRelease.ReleaseIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableRelease.NameColumn]));
                }
                set {
                    this[this.tableRelease.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string VersionNumber {
                get {
                    // VersionNumber is text, so comparing two values compares strings. For
                    // example, "10" orders before "9" in ordinal order.
                    return ((string)(this[this.tableRelease.VersionNumberColumn]));
                }
                set {
                    this[this.tableRelease.VersionNumberColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunRow TestRunRow {
                get {
                    // The parent is resolved through fkTestRunRelease. The result is null when no
                    // TestRun row carries a matching key.
                    return ((TestRunRow)(this.GetParentRow(this.Table.ParentRelations["fkTestRunRelease"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["fkTestRunRelease"]);
                }
            }
        }
        
        /// <summary>
        /// Event data for Release row changes. It carries the row and its DataRowAction.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ReleaseRowChangeEvent : global::System.EventArgs {
            
            private ReleaseRow eventRow;
            
            private DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ReleaseRowChangeEvent(ReleaseRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ReleaseRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Event data for TestRun row changes. Row is the live TestRunRow, and Action is the change
        /// that occurred.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TestRunRowChangeEvent : global::System.EventArgs {
            
            private TestRunRow eventRow;
            
            private DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunRowChangeEvent(TestRunRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Event data for TestRunStep row changes. The stored row and action cannot be replaced
        /// after construction.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TestRunStepRowChangeEvent : global::System.EventArgs {
            
            private TestRunStepRow eventRow;
            
            private DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunStepRowChangeEvent(TestRunStepRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunStepRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
    }
}

#pragma warning restore 1591
