/*
 * Describes a custom property definition for one project and artifact type. It gives the alias,
 * display name, type ID and type name, and holds a RemoteCustomList reference.
 */
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a custom property definition
    /// </summary>
    public class RemoteCustomProperty
    {
        public int CustomPropertyId;

        public int ProjectId;

        public int ArtifactTypeId;

        public string Alias;

        public RemoteCustomList CustomList;

        public string CustomPropertyName;

        public int? CustomPropertyTypeId;

        public string CustomPropertyTypeName;
    }
}
