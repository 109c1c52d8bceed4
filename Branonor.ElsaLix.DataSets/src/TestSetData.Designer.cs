namespace Branonor.ElsaLix.DataSets {

    public partial class TestSetData : System.Data.DataSet {

        public partial class TestSetRow : System.Data.DataRow {

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int TestRunTypeId {
                get {
                    try {
                        return (int)this[this.tableTestSet.TestRunTypeIdColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'TestRunTypeId' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.TestRunTypeIdColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string Name {
                get {
                    return (string)this[this.tableTestSet.NameColumn];
                }
                set {
                    this[this.tableTestSet.NameColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string Description {
                get {
                    try {
                        return (string)this[this.tableTestSet.DescriptionColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Description' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.DescriptionColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string IndentLevel {
                get {
                    return (string)this[this.tableTestSet.IndentLevelColumn];
                }
                set {
                    this[this.tableTestSet.IndentLevelColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public System.DateTime ExecutionDate {
                get {
                    try {
                        return (System.DateTime)this[this.tableTestSet.ExecutionDateColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ExecutionDate' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.ExecutionDateColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public System.DateTime PlannedDate {
                get {
                    try {
                        return (System.DateTime)this[this.tableTestSet.PlannedDateColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'PlannedDate' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.PlannedDateColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public System.DateTime CreationDate {
                get {
                    return (System.DateTime)this[this.tableTestSet.CreationDateColumn];
                }
                set {
                    this[this.tableTestSet.CreationDateColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public System.DateTime LastUpdateDate {
                get {
                    return (System.DateTime)this[this.tableTestSet.LastUpdateDateColumn];
                }
                set {
                    this[this.tableTestSet.LastUpdateDateColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int EstimatedDuration {
                get {
                    try {
                        return (int)this[this.tableTestSet.EstimatedDurationColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'EstimatedDuration' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.EstimatedDurationColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int ActualDuration {
                get {
                    try {
                        return (int)this[this.tableTestSet.ActualDurationColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ActualDuration' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.ActualDurationColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string VisibleYn {
                get {
                    return (string)this[this.tableTestSet.VisibleYnColumn];
                }
                set {
                    this[this.tableTestSet.VisibleYnColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string FolderYn {
                get {
                    return (string)this[this.tableTestSet.FolderYnColumn];
                }
                set {
                    this[this.tableTestSet.FolderYnColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string ExpandedYn {
                get {
                    return (string)this[this.tableTestSet.ExpandedYnColumn];
                }
                set {
                    this[this.tableTestSet.ExpandedYnColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string AttachmentsYn {
                get {
                    return (string)this[this.tableTestSet.AttachmentsYnColumn];
                }
                set {
                    this[this.tableTestSet.AttachmentsYnColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int CountPassed {
                get {
                    try {
                        return (int)this[this.tableTestSet.CountPassedColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'CountPassed' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.CountPassedColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int CountFailed {
                get {
                    try {
                        return (int)this[this.tableTestSet.CountFailedColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'CountFailed' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.CountFailedColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int CountCaution {
                get {
                    try {
                        return (int)this[this.tableTestSet.CountCautionColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'CountCaution' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.CountCautionColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int CountBlocked {
                get {
                    try {
                        return (int)this[this.tableTestSet.CountBlockedColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'CountBlocked' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.CountBlockedColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int CountNotRun {
                get {
                    try {
                        return (int)this[this.tableTestSet.CountNotRunColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'CountNotRun' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.CountNotRunColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int CountNotApplicable {
                get {
                    try {
                        return (int)this[this.tableTestSet.CountNotApplicableColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'CountNotApplicable' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.CountNotApplicableColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int ExecutionStatusId {
                get {
                    try {
                        return (int)this[this.tableTestSet.ExecutionStatusIdColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ExecutionStatusId' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.ExecutionStatusIdColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string CreatorName {
                get {
                    try {
                        return (string)this[this.tableTestSet.CreatorNameColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'CreatorName' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.CreatorNameColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string OwnerName {
                get {
                    try {
                        return (string)this[this.tableTestSet.OwnerNameColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'OwnerName' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.OwnerNameColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string ProjectName {
                get {
                    try {
                        return (string)this[this.tableTestSet.ProjectNameColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ProjectName' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.ProjectNameColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string TestSetStatusName {
                get {
                    try {
                        return (string)this[this.tableTestSet.TestSetStatusNameColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'TestSetStatusName' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.TestSetStatusNameColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string ReleaseVersionNumber {
                get {
                    try {
                        return (string)this[this.tableTestSet.ReleaseVersionNumberColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ReleaseVersionNumber' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.ReleaseVersionNumberColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string AutomationHostName {
                get {
                    try {
                        return (string)this[this.tableTestSet.AutomationHostNameColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'AutomationHostName' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.AutomationHostNameColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string TestRunTypeName {
                get {
                    try {
                        return (string)this[this.tableTestSet.TestRunTypeNameColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'TestRunTypeName' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.TestRunTypeNameColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string ProjectActiveYn {
                get {
                    try {
                        return (string)this[this.tableTestSet.ProjectActiveYnColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ProjectActiveYn' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.ProjectActiveYnColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string Text01 {
                get {
                    try {
                        return (string)this[this.tableTestSet.Text01Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Text01' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.Text01Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string Text02 {
                get {
                    try {
                        return (string)this[this.tableTestSet.Text02Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Text02' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.Text02Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string Text03 {
                get {
                    try {
                        return (string)this[this.tableTestSet.Text03Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Text03' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.Text03Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string Text04 {
                get {
                    try {
                        return (string)this[this.tableTestSet.Text04Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Text04' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.Text04Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string Text05 {
                get {
                    try {
                        return (string)this[this.tableTestSet.Text05Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Text05' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.Text05Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string Text06 {
                get {
                    try {
                        return (string)this[this.tableTestSet.Text06Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Text06' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.Text06Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string Text07 {
                get {
                    try {
                        return (string)this[this.tableTestSet.Text07Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Text07' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.Text07Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string Text08 {
                get {
                    try {
                        return (string)this[this.tableTestSet.Text08Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Text08' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.Text08Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string Text09 {
                get {
                    try {
                        return (string)this[this.tableTestSet.Text09Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Text09' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.Text09Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public string Text10 {
                get {
                    try {
                        return (string)this[this.tableTestSet.Text10Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Text10' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.Text10Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int List01 {
                get {
                    try {
                        return (int)this[this.tableTestSet.List01Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'List01' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.List01Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int List02 {
                get {
                    try {
                        return (int)this[this.tableTestSet.List02Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'List02' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.List02Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int List03 {
                get {
                    try {
                        return (int)this[this.tableTestSet.List03Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'List03' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.List03Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int List04 {
                get {
                    try {
                        return (int)this[this.tableTestSet.List04Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'List04' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.List04Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int List05 {
                get {
                    try {
                        return (int)this[this.tableTestSet.List05Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'List05' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.List05Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int List06 {
                get {
                    try {
                        return (int)this[this.tableTestSet.List06Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'List06' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.List06Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int List07 {
                get {
                    try {
                        return (int)this[this.tableTestSet.List07Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'List07' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.List07Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int List08 {
                get {
                    try {
                        return (int)this[this.tableTestSet.List08Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'List08' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.List08Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int List09 {
                get {
                    try {
                        return (int)this[this.tableTestSet.List09Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'List09' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.List09Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public int List10 {
                get {
                    try {
                        return (int)this[this.tableTestSet.List10Column];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'List10' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.List10Column] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public bool HasDiscussionChanged {
                get {
                    try {
                        return (bool)this[this.tableTestSet.HasDiscussionChangedColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'HasDiscussionChanged' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.HasDiscussionChangedColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public bool IsDeleted {
                get {
                    try {
                        return (bool)this[this.tableTestSet.IsDeletedColumn];
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'IsDeleted' in table 'TestSet' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTestSet.IsDeletedColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public bool IsOwnerIdNull() {
                return this.IsNull(this.tableTestSet.OwnerIdColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public void SetOwnerIdNull() {
                this[this.tableTestSet.OwnerIdColumn] = System.Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public bool IsAutomationHostIdNull() {
                return this.IsNull(this.tableTestSet.AutomationHostIdColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public void SetAutomationHostIdNull() {
                this[this.tableTestSet.AutomationHostIdColumn] = System.Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public bool IsReleaseIdNull() {
                return this.IsNull(this.tableTestSet.ReleaseIdColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public void SetReleaseIdNull() {
                this[this.tableTestSet.ReleaseIdColumn] = System.Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public bool IsTestRunTypeIdNull() {
                return this.IsNull(this.tableTestSet.TestRunTypeIdColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public void SetTestRunTypeIdNull() {
                this[this.tableTestSet.TestRunTypeIdColumn] = System.Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableTestSet.DescriptionColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public void SetDescriptionNull() {
                this[this.tableTestSet.DescriptionColumn] = System.Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public bool IsExecutionDateNull() {
                return this.IsNull(this.tableTestSet.ExecutionDateColumn);
            }
        }
    }
}
