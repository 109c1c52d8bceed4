/*
 * Holds one requirement step as public fields, with no behavior: its position, description and
 * three timestamps.
 */
using System;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    public class RemoteRequirementStep
    {
        /// <summary>
        /// Nullable, unlike RequirementId, so an instance can exist with no step id set.
        /// </summary>
        public Nullable<int> RequirementStepId;
        public int RequirementId;
        public int Position;
        public String Description;
        public System.DateTime LastUpdateDate;
        public System.DateTime ConcurrencyDate;
        public System.DateTime CreationDate;
    }
}
