/*
 * Gives a named parameter a value for one TestSetTestCaseId entry.
 */
using System;
using System.Web;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    public class RemoteTestSetTestCaseParameter
    {
        public Int32 TestSetTestCaseId;
        public Int32 TestCaseParameterId;
        public String Name;
        public String Value;
    }
}
