namespace Branonor.ElsaLix.TestSuite.SpiraImport {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class TestRunData : global::System.Data.DataSet {
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class TestRunRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text01 {
                get {
                    try {
                        return ((string)(this[this.tableTestRun.Text01Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text01\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.Text01Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text02 {
                get {
                    try {
                        return ((string)(this[this.tableTestRun.Text02Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text02\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.Text02Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text03 {
                get {
                    try {
                        return ((string)(this[this.tableTestRun.Text03Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text03\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.Text03Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text04 {
                get {
                    try {
                        return ((string)(this[this.tableTestRun.Text04Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text04\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.Text04Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text05 {
                get {
                    try {
                        return ((string)(this[this.tableTestRun.Text05Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text05\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.Text05Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text06 {
                get {
                    try {
                        return ((string)(this[this.tableTestRun.Text06Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text06\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.Text06Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text07 {
                get {
                    try {
                        return ((string)(this[this.tableTestRun.Text07Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text07\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.Text07Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text08 {
                get {
                    try {
                        return ((string)(this[this.tableTestRun.Text08Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text08\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.Text08Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text09 {
                get {
                    try {
                        return ((string)(this[this.tableTestRun.Text09Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text09\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.Text09Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text10 {
                get {
                    try {
                        return ((string)(this[this.tableTestRun.Text10Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text10\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.Text10Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List01 {
                get {
                    try {
                        return ((int)(this[this.tableTestRun.List01Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List01\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.List01Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List02 {
                get {
                    try {
                        return ((int)(this[this.tableTestRun.List02Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List02\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.List02Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List03 {
                get {
                    try {
                        return ((int)(this[this.tableTestRun.List03Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List03\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.List03Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List04 {
                get {
                    try {
                        return ((int)(this[this.tableTestRun.List04Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List04\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.List04Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List05 {
                get {
                    try {
                        return ((int)(this[this.tableTestRun.List05Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List05\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.List05Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List06 {
                get {
                    try {
                        return ((int)(this[this.tableTestRun.List06Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List06\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.List06Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List07 {
                get {
                    try {
                        return ((int)(this[this.tableTestRun.List07Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List07\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.List07Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List08 {
                get {
                    try {
                        return ((int)(this[this.tableTestRun.List08Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List08\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.List08Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List09 {
                get {
                    try {
                        return ((int)(this[this.tableTestRun.List09Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List09\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.List09Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int List10 {
                get {
                    try {
                        return ((int)(this[this.tableTestRun.List10Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'List10\' in table \'TestRun\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRun.List10Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableTestRun.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableTestRun.DescriptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsReleaseIdNull() {
                return this.IsNull(this.tableTestRun.ReleaseIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetReleaseIdNull() {
                this[this.tableTestRun.ReleaseIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsEstimatedDurationNull() {
                return this.IsNull(this.tableTestRun.EstimatedDurationColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetEstimatedDurationNull() {
                this[this.tableTestRun.EstimatedDurationColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsActualDurationNull() {
                return this.IsNull(this.tableTestRun.ActualDurationColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetActualDurationNull() {
                this[this.tableTestRun.ActualDurationColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsEndDateNull() {
                return this.IsNull(this.tableTestRun.EndDateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetEndDateNull() {
                this[this.tableTestRun.EndDateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRunnerNameNull() {
                return this.IsNull(this.tableTestRun.RunnerNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRunnerNameNull() {
                this[this.tableTestRun.RunnerNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRunnerTestNameNull() {
                return this.IsNull(this.tableTestRun.RunnerTestNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRunnerTestNameNull() {
                this[this.tableTestRun.RunnerTestNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRunnerAssertCountNull() {
                return this.IsNull(this.tableTestRun.RunnerAssertCountColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRunnerAssertCountNull() {
                this[this.tableTestRun.RunnerAssertCountColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRunnerMessageNull() {
                return this.IsNull(this.tableTestRun.RunnerMessageColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRunnerMessageNull() {
                this[this.tableTestRun.RunnerMessageColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRunnerStackTraceNull() {
                return this.IsNull(this.tableTestRun.RunnerStackTraceColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRunnerStackTraceNull() {
                this[this.tableTestRun.RunnerStackTraceColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTestRunTypeNameNull() {
                return this.IsNull(this.tableTestRun.TestRunTypeNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTestRunTypeNameNull() {
                this[this.tableTestRun.TestRunTypeNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTesterNameNull() {
                return this.IsNull(this.tableTestRun.TesterNameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTesterNameNull() {
                this[this.tableTestRun.TesterNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsExecutionStatusNameNull() {
                return this.IsNull(this.tableTestRun.ExecutionStatusNameColumn);
            }
         
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetExecutionStatusNameNull() {
                this[this.tableTestRun.ExecutionStatusNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsReleaseNameNull() {
                return this.IsNull(this.tableTestRun.ReleaseNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetReleaseNameNull() {
                this[this.tableTestRun.ReleaseNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsReleaseVersionNumberNull() {
                return this.IsNull(this.tableTestRun.ReleaseVersionNumberColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetReleaseVersionNumberNull() {
                this[this.tableTestRun.ReleaseVersionNumberColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText01Null() {
                return this.IsNull(this.tableTestRun.Text01Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText01Null() {
                this[this.tableTestRun.Text01Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText02Null() {
                return this.IsNull(this.tableTestRun.Text02Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText02Null() {
                this[this.tableTestRun.Text02Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText03Null() {
                return this.IsNull(this.tableTestRun.Text03Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText03Null() {
                this[this.tableTestRun.Text03Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText04Null() {
                return this.IsNull(this.tableTestRun.Text04Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText04Null() {
                this[this.tableTestRun.Text04Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText05Null() {
                return this.IsNull(this.tableTestRun.Text05Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText05Null() {
                this[this.tableTestRun.Text05Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText06Null() {
                return this.IsNull(this.tableTestRun.Text06Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText06Null() {
                this[this.tableTestRun.Text06Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText07Null() {
                return this.IsNull(this.tableTestRun.Text07Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText07Null() {
                this[this.tableTestRun.Text07Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText08Null() {
                return this.IsNull(this.tableTestRun.Text08Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText08Null() {
                this[this.tableTestRun.Text08Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText09Null() {
                return this.IsNull(this.tableTestRun.Text09Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText09Null() {
                this[this.tableTestRun.Text09Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsText10Null() {
                return this.IsNull(this.tableTestRun.Text10Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetText10Null() {
                this[this.tableTestRun.Text10Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList01Null() {
                return this.IsNull(this.tableTestRun.List01Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList01Null() {
                this[this.tableTestRun.List01Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList02Null() {
                return this.IsNull(this.tableTestRun.List02Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList02Null() {
                this[this.tableTestRun.List02Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList03Null() {
                return this.IsNull(this.tableTestRun.List03Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList03Null() {
                this[this.tableTestRun.List03Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList04Null() {
                return this.IsNull(this.tableTestRun.List04Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList04Null() {
                this[this.tableTestRun.List04Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList05Null() {
                return this.IsNull(this.tableTestRun.List05Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList05Null() {
                this[this.tableTestRun.List05Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList06Null() {
                return this.IsNull(this.tableTestRun.List06Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList06Null() {
                this[this.tableTestRun.List06Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList07Null() {
                return this.IsNull(this.tableTestRun.List07Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList07Null() {
                this[this.tableTestRun.List07Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList08Null() {
                return this.IsNull(this.tableTestRun.List08Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList08Null() {
                this[this.tableTestRun.List08Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList09Null() {
                return this.IsNull(this.tableTestRun.List09Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList09Null() {
                this[this.tableTestRun.List09Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsList10Null() {
                return this.IsNull(this.tableTestRun.List10Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetList10Null() {
                this[this.tableTestRun.List10Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunStepRow[] GetTestRunStepRows() {
                if ((this.Table.ChildRelations["fkTestRunTestRunStep"] == null)) {
                    return new TestRunStepRow[0];
                }
                else {
                    return ((TestRunStepRow[])(base.GetChildRows(this.Table.ChildRelations["fkTestRunTestRunStep"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ExecutionStatusRow[] GetExecutionStatusRows() {
                if ((this.Table.ChildRelations["fkTestRunExecutionStatus"] == null)) {
                    return new ExecutionStatusRow[0];
                }
                else {
                    return ((ExecutionStatusRow[])(base.GetChildRows(this.Table.ChildRelations["fkTestRunExecutionStatus"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UserRow[] GetUserRows() {
                if ((this.Table.ChildRelations["fkTestRunTester"] == null)) {
                    return new UserRow[0];
                }
                else {
                    return ((UserRow[])(base.GetChildRows(this.Table.ChildRelations["fkTestRunTester"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ReleaseRow[] GetReleaseRows() {
                if ((this.Table.ChildRelations["fkTestRunRelease"] == null)) {
                    return new ReleaseRow[0];
                }
                else {
                    return ((ReleaseRow[])(base.GetChildRows(this.Table.ChildRelations["fkTestRunRelease"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunTypeRow[] GetTestRunTypeRows() {
                if ((this.Table.ChildRelations["fkTestRunTestRunType"] == null)) {
                    return new TestRunTypeRow[0];
                }
                else {
                    return ((TestRunTypeRow[])(base.GetChildRows(this.Table.ChildRelations["fkTestRunTestRunType"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TestRunStepRow : global::System.Data.DataRow {
            private TestRunStepDataTable tableTestRunStep;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TestRunStepRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTestRunStep = ((TestRunStepDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TestRunStepId {
                get {
                    return ((int)(this[this.tableTestRunStep.TestRunStepIdColumn]));
                }
                set {
                    this[this.tableTestRunStep.TestRunStepIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TestRunId {
                get {
                    return ((int)(this[this.tableTestRunStep.TestRunIdColumn]));
                }
                set {
                    this[this.tableTestRunStep.TestRunIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TestStepId {
                get {
                    try {
                        return ((int)(this[this.tableTestRunStep.TestStepIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TestStepId\' in table \'TestRunStep\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRunStep.TestStepIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ExecutionStatusId {
                get {
                    return ((int)(this[this.tableTestRunStep.ExecutionStatusIdColumn]));
                }
                set {
                    this[this.tableTestRunStep.ExecutionStatusIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    return ((string)(this[this.tableTestRunStep.DescriptionColumn]));
                }
                set {
                    this[this.tableTestRunStep.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Position {
                get {
                    return ((int)(this[this.tableTestRunStep.PositionColumn]));
                }
                set {
                    this[this.tableTestRunStep.PositionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ExpectedResult {
                get {
                    try {
                        return ((string)(this[this.tableTestRunStep.ExpectedResultColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExpectedResult\' in table \'TestRunStep\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRunStep.ExpectedResultColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SampleData {
                get {
                    try {
                        return ((string)(this[this.tableTestRunStep.SampleDataColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SampleData\' in table \'TestRunStep\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRunStep.SampleDataColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ActualResult {
                get {
                    try {
                        return ((string)(this[this.tableTestRunStep.ActualResultColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ActualResult\' in table \'TestRunStep\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRunStep.ActualResultColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TestCaseId {
                get {
                    try {
                        return ((int)(this[this.tableTestRunStep.TestCaseIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TestCaseId\' in table \'TestRunStep\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRunStep.TestCaseIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ExecutionStatusName {
                get {
                    try {
                        return ((string)(this[this.tableTestRunStep.ExecutionStatusNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExecutionStatusName\' in table \'TestRunStep\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestRunStep.ExecutionStatusNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TestRunRow TestRunRow {
                get {
                    return ((TestRunRow)(this.GetParentRow(this.Table.ParentRelations["fkTestRunTestRunStep"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["fkTestRunTestRunStep"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTestStepIdNull() {
                return this.IsNull(this.tableTestRunStep.TestStepIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTestStepIdNull() {
                this[this.tableTestRunStep.TestStepIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsExpectedResultNull() {
                return this.IsNull(this.tableTestRunStep.ExpectedResultColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetExpectedResultNull() {
                this[this.tableTestRunStep.ExpectedResultColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSampleDataNull() {
                return this.IsNull(this.tableTestRunStep.SampleDataColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSampleDataNull() {
                this[this.tableTestRunStep.SampleDataColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsActualResultNull() {
                return this.IsNull(this.tableTestRunStep.ActualResultColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetActualResultNull() {
                this[this.tableTestRunStep.ActualResultColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTestCaseIdNull() {
                return this.IsNull(this.tableTestRunStep.TestCaseIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTestCaseIdNull() {
                this[this.tableTestRunStep.TestCaseIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsExecutionStatusNameNull() {
                return this.IsNull(this.tableTestRunStep.ExecutionStatusNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetExecutionStatusNameNull() {
                this[this.tableTestRunStep.ExecutionStatusNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public LinkedIncidentRow[] GetLinkedIncidentRows() {
                if ((this.Table.ChildRelations["fkTestRunStepLinkedIncident"] == null)) {
                    return new LinkedIncidentRow[0];
                }
                else {
                    return ((LinkedIncidentRow[])(base.GetChildRows(this.Table.ChildRelations["fkTestRunStepLinkedIncident"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class LinkedIncidentRow : global::System.Data.DataRow {
            private LinkedIncidentDataTable tableLinkedIncident;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal LinkedIncidentRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableLinkedIncident = ((LinkedIncidentDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TestRunStepId {
                get {
                    return ((int)(this[this.tableLinkedIncident.TestRunStepIdColumn]));
                }
                set {
                    this[this.tableLinkedIncident.TestRunStepIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PriorityId {
                get {
                    try {
                        return ((int)(this[this.tableLinkedIncident.PriorityIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PriorityId\' in table \'LinkedIncident\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLinkedIncident.PriorityIdColumn] = value;
                }
            }
        }
    }
}
