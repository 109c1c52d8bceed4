/*
 * Defines a typed DataSet that holds a single table named Incident. The constructor creates that
 * table and adds it to the Tables collection, and the tableIncident field keeps a direct reference
 * to it for the Incident property. After Clone, InitVars looks the table up again by name in the
 * clone's collection so that the field points at the clone's own table. The table declares four
 * row events that share one handler delegate. Each event receives an IncidentRowChangeEvent
 * carrying the typed row and its DataRowAction.
 */
namespace Branonor.ElsaLix.DataSets
{
    /// <summary>
    /// The incidents typed DataSet: its Incident table (the rest of the table is in IncidentData.Designer.cs)
    /// </summary>
    public partial class IncidentData : global::System.Data.DataSet
    {
        /// <summary>
        /// Holds the same object that the constructor adds to Tables. InitVars re-reads it by the
        /// name Incident, so the table's name and this lookup must stay in step.
        /// </summary>
        private IncidentDataTable tableIncident;

        /// <summary>Makes the DataSet with its Incident table</summary>
        public IncidentData()
        {
            // BeginInit and EndInit bracket the name, namespace and table registration, so the
            // DataSet treats them as one initialization.
            this.BeginInit();
            this.DataSetName = "IncidentData";
            this.Namespace = "http://tempuri.org/IncidentData.xsd";
            // The table's own constructor has already named it Incident. That is the name InitVars
            // later looks up; renaming either side would leave the field null on a clone.
            this.tableIncident = new IncidentDataTable();
            base.Tables.Add(this.tableIncident);
            this.EndInit();
        }

        /// <summary>The Incident table</summary>
        public IncidentDataTable Incident
        {
            get
            {
                return this.tableIncident;
            }
        }

        /// <summary>The clone's table field points at the clone's own table</summary>
        public override global::System.Data.DataSet Clone()
        {
            // base.Clone copies the schema, not the rows, into a new IncidentData. InitVars then
            // points the field at the table found in the clone's own Tables, so Incident on the
            // clone returns the clone's table and not the original's.
            IncidentData cln = ((IncidentData)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        /// <summary>
        /// Looks the table up by name. If no table named Incident exists, the field becomes null,
        /// the table-level refresh is skipped, and the Incident property then returns null.
        /// </summary>
        internal void InitVars()
        {
            this.tableIncident = ((IncidentDataTable)(base.Tables["Incident"]));
            if ((this.tableIncident != null))
            {
                this.tableIncident.InitVars();
            }
        }

        /// <summary>
        /// Common signature of the four row events on IncidentDataTable. The second argument
        /// carries the typed row together with the DataRowAction.
        /// </summary>
        public delegate void IncidentRowChangeEventHandler(object sender, IncidentRowChangeEvent e);

        public partial class IncidentDataTable
        {
            /// <summary>
            /// One cached column object per table column: ids, display names and colors, dates,
            /// effort values, flag columns, and the numbered Text and List columns. The DataSet's
            /// InitVars calls the table's InitVars, which is where these are refreshed after a
            /// clone.
            /// </summary>
            private global::System.Data.DataColumn columnIncidentId;
            private global::System.Data.DataColumn columnProjectId;
            private global::System.Data.DataColumn columnPriorityId;
            private global::System.Data.DataColumn columnSeverityId;
            private global::System.Data.DataColumn columnIncidentStatusId;
            private global::System.Data.DataColumn columnIncidentTypeId;
            private global::System.Data.DataColumn columnOpenerId;
            private global::System.Data.DataColumn columnOwnerId;
            private global::System.Data.DataColumn columnTestRunStepId;
            private global::System.Data.DataColumn columnDetectedReleaseId;
            private global::System.Data.DataColumn columnResolvedReleaseId;
            private global::System.Data.DataColumn columnVerifiedReleaseId;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnCreationDate;
            private global::System.Data.DataColumn columnStartDate;
            private global::System.Data.DataColumn columnClosedDate;
            private global::System.Data.DataColumn columnCompletionPercent;
            private global::System.Data.DataColumn columnEstimatedEffort;
            private global::System.Data.DataColumn columnActualEffort;
            private global::System.Data.DataColumn columnProjectedEffort;
            private global::System.Data.DataColumn columnRemainingEffort;
            private global::System.Data.DataColumn columnLastUpdateDate;
            private global::System.Data.DataColumn columnAttachmentsYn;
            private global::System.Data.DataColumn columnPriorityName;
            private global::System.Data.DataColumn columnSeverityName;
            private global::System.Data.DataColumn columnIncidentStatusName;
            private global::System.Data.DataColumn columnIncidentTypeName;
            private global::System.Data.DataColumn columnOpenerName;
            private global::System.Data.DataColumn columnOwnerName;
            private global::System.Data.DataColumn columnProjectName;
            private global::System.Data.DataColumn columnDetectedReleaseVersionNumber;
            private global::System.Data.DataColumn columnResolvedReleaseVersionNumber;
            private global::System.Data.DataColumn columnVerifiedReleaseVersionNumber;
            private global::System.Data.DataColumn columnPriorityColor;
            private global::System.Data.DataColumn columnSeverityColor;
            private global::System.Data.DataColumn columnIncidentStatusOpenStatusYn;
            private global::System.Data.DataColumn columnProjectActiveYn;
            private global::System.Data.DataColumn columnIncidentTypeIssueYn;
            private global::System.Data.DataColumn columnIncidentTypeRiskYn;
            private global::System.Data.DataColumn columnProjectGroupId;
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
            private global::System.Data.DataColumn columnHasDiscussionChanged;
            private global::System.Data.DataColumn columnIsDeleted;
            private global::System.Data.DataColumn columnProgressId;

            /// <summary>Makes the Incident table with its columns</summary>
            public IncidentDataTable()
            {
                // The name is set before InitClass, so the table is already called Incident when
                // its columns are built and when the DataSet's InitVars looks it up.
                this.TableName = "Incident";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            /// <summary>
            /// All four events use IncidentRowChangeEventHandler, so a subscriber receives the
            /// IncidentRow itself rather than a plain DataRow.
            /// </summary>
            public event IncidentRowChangeEventHandler IncidentRowChanging;

            public event IncidentRowChangeEventHandler IncidentRowChanged;

            public event IncidentRowChangeEventHandler IncidentRowDeleting;

            public event IncidentRowChangeEventHandler IncidentRowDeleted;
        }

        /// <summary>A row of the Incident table</summary>
        public partial class IncidentRow : global::System.Data.DataRow
        {
            /// <summary>
            /// Internal, and user code cannot construct a DataRowBuilder, so Incident rows come
            /// from the table rather than from new.
            /// </summary>
            internal IncidentRow(global::System.Data.DataRowBuilder rb) : base(rb)
            {
            }
        }

        /// <summary>The row event argument of the Incident table</summary>
        public class IncidentRowChangeEvent : global::System.EventArgs
        {
            /// <summary>
            /// Both fields are set only in the constructor and exposed through get-only properties,
            /// so an argument object always reports the row and action it was made with.
            /// </summary>
            private IncidentRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public IncidentRowChangeEvent(IncidentRow row, global::System.Data.DataRowAction action)
            {
                this.eventRow = row;
                this.eventAction = action;
            }

            public IncidentRow Row
            {
                get
                {
                    return this.eventRow;
                }
            }

            public global::System.Data.DataRowAction Action
            {
                get
                {
                    return this.eventAction;
                }
            }
        }
    }
}
