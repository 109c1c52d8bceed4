/*
 * Carries a test case as public fields and extends RemoteArtifact. It holds ids for status,
 * priority, type, owner, author, folder and automation, along with a name, description, dates and
 * durations. The members marked ReadOnly hold display names and two flags. TestSteps nests the
 * steps as RemoteTestStep objects, and ComponentIds can list more than one component id.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    public class RemoteTestCase : RemoteArtifact
    {
        public Nullable<Int32> TestCaseId;
        public Nullable<Int32> ExecutionStatusId;
        public Nullable<Int32> AuthorId;
        public Nullable<Int32> OwnerId;
        public Nullable<Int32> TestCasePriorityId;
        /// <summary>
        /// TestCaseTypeId and TestCaseStatusId are plain ints, unlike the other ids here, so they
        /// can never be null and are zero if never assigned.
        /// </summary>
        public Int32 TestCaseTypeId;
        public Int32 TestCaseStatusId;
        public Nullable<Int32> TestCaseFolderId;
        public List<Int32> ComponentIds;
        public Nullable<Int32> AutomationEngineId;
        public Nullable<Int32> AutomationAttachmentId;
        public String Name;
        public String Description;
        public DateTime CreationDate;
        public DateTime LastUpdateDate;
        public Nullable<DateTime> ExecutionDate;
        public Nullable<Int32> EstimatedDuration;
        [ReadOnly]
        public String AuthorName;
        [ReadOnly]
        public String OwnerName;
        [ReadOnly]
        public String ProjectName;
        [ReadOnly]
        public String TestCasePriorityName;
        [ReadOnly]
        public String TestCaseStatusName;
        [ReadOnly]
        public String TestCaseTypeName;
        [ReadOnly]
        public String ExecutionStatusName;
        public List<RemoteTestStep> TestSteps;
        public Nullable<Int32> ActualDuration;
        [ReadOnly]
        public bool IsSuspect;
        [ReadOnly]
        public bool IsTestSteps;
    }
}
