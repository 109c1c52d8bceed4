using System;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Npgsql;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Manages the comments (discussions) of the artifacts. Each type of artifact keeps its comments in a table of
    /// its own (TST_REQUIREMENT_DISCUSSION, ...); the comments of an incident are its resolutions.
    /// </summary>
    public class DiscussionManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.DiscussionManager::";

        /// <summary>The comment tables, by artifact type</summary>
        private static readonly Dictionary<Artifact.ArtifactTypeEnum, string> discussionTables = new Dictionary<Artifact.ArtifactTypeEnum, string>
        {
            { Artifact.ArtifactTypeEnum.Requirement, "TST_REQUIREMENT_DISCUSSION" },
            { Artifact.ArtifactTypeEnum.Release, "TST_RELEASE_DISCUSSION" },
            { Artifact.ArtifactTypeEnum.Task, "TST_TASK_DISCUSSION" },
            { Artifact.ArtifactTypeEnum.TestCase, "TST_TEST_CASE_DISCUSSION" },
            { Artifact.ArtifactTypeEnum.TestSet, "TST_TEST_SET_DISCUSSION" },
            { Artifact.ArtifactTypeEnum.Document, "TST_DOCUMENT_DISCUSSION" }
        };

        /// <summary>
        /// Retrieves the comments of an artifact, oldest first
        /// </summary>
        /// <param name="artifactId">The artifact</param>
        /// <param name="artifactType">The type of the artifact</param>
        /// <param name="includeDeleted">Include the deleted comments</param>
        /// <returns>The comments, with their creators' names</returns>
        public List<IDiscussion> Retrieve(int artifactId, Artifact.ArtifactTypeEnum artifactType, bool includeDeleted = false)
        {
            const string METHOD_NAME = "Retrieve";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            List<IDiscussion> discussions = new List<IDiscussion>();
            if (artifactType == Artifact.ArtifactTypeEnum.Incident)
            {
                discussions.AddRange(Query<IncidentDiscussion>(
                    "SELECT R.INCIDENT_RESOLUTION_ID AS DISCUSSION_ID, R.INCIDENT_ID AS ARTIFACT_ID, R.CREATOR_ID, UFN.FULL_NAME AS CREATOR_NAME, R.CREATION_DATE, " +
                    "R.RESOLUTION AS TEXT, FALSE AS IS_DELETED, FALSE AS IS_PERMANENT FROM TST_INCIDENT_RESOLUTION R LEFT JOIN VW_USER_FULL_NAME UFN ON R.CREATOR_ID = UFN.USER_ID " +
                    "WHERE R.INCIDENT_ID = @ArtifactId ORDER BY R.CREATION_DATE, R.INCIDENT_RESOLUTION_ID",
                    new { ArtifactId = artifactId }));
            }
            else
            {
                string sql = "SELECT D.*, UFN.FULL_NAME AS CREATOR_NAME FROM " + TableFor(artifactType) + " D LEFT JOIN VW_USER_FULL_NAME UFN ON D.CREATOR_ID = UFN.USER_ID " +
                    "WHERE D.ARTIFACT_ID = @ArtifactId AND (@IncludeDeleted OR D.IS_DELETED = FALSE) ORDER BY D.CREATION_DATE, D.DISCUSSION_ID";
                object parameters = new { ArtifactId = artifactId, IncludeDeleted = includeDeleted };
                switch (artifactType)
                {
                    case Artifact.ArtifactTypeEnum.Requirement:
                        discussions.AddRange(Query<RequirementDiscussion>(sql, parameters));
                        break;
                    case Artifact.ArtifactTypeEnum.Release:
                        discussions.AddRange(Query<ReleaseDiscussion>(sql, parameters));
                        break;
                    case Artifact.ArtifactTypeEnum.Task:
                        discussions.AddRange(Query<TaskDiscussion>(sql, parameters));
                        break;
                    case Artifact.ArtifactTypeEnum.TestCase:
                        discussions.AddRange(Query<TestCaseDiscussion>(sql, parameters));
                        break;
                    case Artifact.ArtifactTypeEnum.TestSet:
                        discussions.AddRange(Query<TestSetDiscussion>(sql, parameters));
                        break;
                    default:
                        discussions.AddRange(Query<DocumentDiscussion>(sql, parameters));
                        break;
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return discussions;
        }

        /// <summary>
        /// Adds a comment to an artifact, dated now
        /// </summary>
        /// <param name="userId">The user who writes it</param>
        /// <param name="artifactId">The artifact</param>
        /// <param name="artifactType">The type of the artifact</param>
        /// <param name="text">The comment</param>
        /// <param name="projectId">The project of the artifact</param>
        /// <param name="isPermanent">Can it not be deleted</param>
        /// <param name="sendNotification">Tell the artifact's subscribers</param>
        /// <returns>The id of the new comment</returns>
        public int Insert(int userId, int artifactId, Artifact.ArtifactTypeEnum artifactType, string text, int projectId, bool isPermanent, bool sendNotification = true)
        {
            return Insert(userId, artifactId, artifactType, text, DateTime.UtcNow, projectId, isPermanent, sendNotification);
        }

        /// <summary>
        /// Adds a comment to an artifact
        /// </summary>
        /// <param name="userId">The user who writes it</param>
        /// <param name="artifactId">The artifact</param>
        /// <param name="artifactType">The type of the artifact</param>
        /// <param name="text">The comment</param>
        /// <param name="creationDate">When it was written</param>
        /// <param name="projectId">The project of the artifact</param>
        /// <param name="isPermanent">Can it not be deleted</param>
        /// <param name="sendNotification">Tell the artifact's subscribers</param>
        /// <returns>The id of the new comment</returns>
        /// <exception cref="DataValidationException">The comment is empty</exception>
        /// <exception cref="ArtifactNotExistsException">The artifact does not exist in the project</exception>
        public int Insert(int userId, int artifactId, Artifact.ArtifactTypeEnum artifactType, string text, DateTime creationDate, int projectId, bool isPermanent, bool sendNotification = true)
        {
            const string METHOD_NAME = "Insert";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (String.IsNullOrWhiteSpace(text))
            {
                throw new DataValidationException("The comment is empty");
            }
            if (!new ArtifactManager().VerifyArtifactExists(artifactType, artifactId, projectId))
            {
                throw new ArtifactNotExistsException("The artifact " + artifactType + " " + artifactId + " does not exist in project " + projectId);
            }

            int discussionId;
            if (artifactType == Artifact.ArtifactTypeEnum.Incident)
            {
                discussionId = Scalar<int>(
                    "INSERT INTO TST_INCIDENT_RESOLUTION (INCIDENT_ID, CREATOR_ID, RESOLUTION, CREATION_DATE) VALUES (@ArtifactId, @CreatorId, @Text, @CreationDate) RETURNING INCIDENT_RESOLUTION_ID",
                    new { ArtifactId = artifactId, CreatorId = userId, Text = text, CreationDate = creationDate });
            }
            else
            {
                discussionId = Scalar<int>(
                    "INSERT INTO " + TableFor(artifactType) + " (ARTIFACT_ID, CREATOR_ID, CREATION_DATE, TEXT, IS_DELETED, IS_PERMANENT) " +
                    "VALUES (@ArtifactId, @CreatorId, @CreationDate, @Text, FALSE, @IsPermanent) RETURNING DISCUSSION_ID",
                    new { ArtifactId = artifactId, CreatorId = userId, CreationDate = creationDate, Text = text, IsPermanent = isPermanent });
            }

            if (sendNotification)
            {
                try
                {
                    new NotificationManager().SendNotificationForComment(projectId, artifactType, artifactId, userId, text);
                }
                catch (Exception exception)
                {
                    //A mail that cannot be sent does not undo the comment
                    Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception, "The notification of the new comment could not be sent");
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return discussionId;
        }

        /// <summary>
        /// The comment table of an artifact type
        /// </summary>
        /// <exception cref="ArgumentException">The type has no comments</exception>
        private static string TableFor(Artifact.ArtifactTypeEnum artifactType)
        {
            string table;
            if (!discussionTables.TryGetValue(artifactType, out table))
            {
                throw new ArgumentException("Artifacts of the type " + artifactType + " have no comments", "artifactType");
            }
            return table;
        }
    }
}
