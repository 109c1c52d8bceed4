/*
 * Holds project records as plain public fields. ProjectData wraps a list of ProjectRow entries,
 * and each row carries one project's ID, name, description, website, group and creation date.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mail;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Data.SqlClient;
using System.Xml.Serialization;
using Branonor.ElsaLix.Web.Resources;
using System.Web.Security;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using System.Net.Mail;

namespace Branonor.ElsaLix.Web.Services.v1_5_2
{
    public class ProjectData
    {
        public List<ProjectRow> Project;
        public ProjectData()
        {
            // The constructor creates an empty list, so callers can add rows without first
            // checking for null.
            this.Project = new List<ProjectRow>();
        }
    }

    public class ProjectRow
    {
        public Int32 ProjectId;
        public string Name;
        public string Description;
        public string Website;
        public Int32 ProjectGroupId;
        public string ProjectGroupName;
        /// <summary>
        /// ActiveYn is a string, not a bool, and nothing here limits its values.
        /// </summary>
        public string ActiveYn;
        public DateTime CreationDate;
    }
}
