using System;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Works on the artifacts of any type
    /// </summary>
    public class ArtifactManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.ArtifactManager::";

        /// <summary>
        /// Checks that an artifact exists, is not deleted and belongs to a project. Test steps, requirement steps and
        /// test run steps belong to the project of their test case, requirement and test run; documents to the
        /// projects they are filed in.
        /// </summary>
        /// <param name="artifactType">The type of the artifact</param>
        /// <param name="artifactId">The artifact</param>
        /// <param name="projectId">The project</param>
        /// <returns>True if it exists in the project</returns>
        public bool VerifyArtifactExists(Artifact.ArtifactTypeEnum artifactType, int artifactId, int projectId)
        {
            const string METHOD_NAME = "VerifyArtifactExists";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            string sql;
            switch (artifactType)
            {
                case Artifact.ArtifactTypeEnum.TestStep:
                    sql = "SELECT COUNT(*) FROM TST_TEST_STEP S INNER JOIN TST_TEST_CASE T ON S.TEST_CASE_ID = T.TEST_CASE_ID " +
                        "WHERE S.TEST_STEP_ID = @ArtifactId AND T.PROJECT_ID = @ProjectId AND S.IS_DELETED = FALSE AND T.IS_DELETED = FALSE";
                    break;
                case Artifact.ArtifactTypeEnum.RequirementStep:
                    sql = "SELECT COUNT(*) FROM TST_REQUIREMENT_STEP S INNER JOIN TST_REQUIREMENT R ON S.REQUIREMENT_ID = R.REQUIREMENT_ID " +
                        "WHERE S.REQUIREMENT_STEP_ID = @ArtifactId AND R.PROJECT_ID = @ProjectId AND S.IS_DELETED = FALSE AND R.IS_DELETED = FALSE";
                    break;
                case Artifact.ArtifactTypeEnum.TestRunStep:
                    sql = "SELECT COUNT(*) FROM TST_TEST_RUN_STEP S INNER JOIN TST_TEST_RUN R ON S.TEST_RUN_ID = R.TEST_RUN_ID " +
                        "WHERE S.TEST_RUN_STEP_ID = @ArtifactId AND R.PROJECT_ID = @ProjectId AND R.IS_DELETED = FALSE";
                    break;
                case Artifact.ArtifactTypeEnum.Document:
                    sql = "SELECT COUNT(*) FROM TST_PROJECT_ATTACHMENT WHERE ATTACHMENT_ID = @ArtifactId AND PROJECT_ID = @ProjectId";
                    break;
                case Artifact.ArtifactTypeEnum.None:
                    Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                    return false;
                default:
                    sql = "SELECT CASE WHEN CAST(FN_ARTIFACT_COLUMN(@ArtifactTypeId, @ArtifactId, 'PROJECT_ID') AS INTEGER) = @ProjectId " +
                        "AND COALESCE(FN_ARTIFACT_COLUMN(@ArtifactTypeId, @ArtifactId, 'IS_DELETED'), 'false') NOT IN ('true', 't') THEN 1 ELSE 0 END";
                    break;
            }
            bool exists = Scalar<long>(sql, new { ArtifactTypeId = (int)artifactType, ArtifactId = artifactId, ProjectId = projectId }) > 0;

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return exists;
        }
    }
}
