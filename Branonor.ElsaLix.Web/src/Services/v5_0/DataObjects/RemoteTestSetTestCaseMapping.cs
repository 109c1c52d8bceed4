/*
 * Links a test case to a test set under its own id, with an optional owner.
 */
using System;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    public class RemoteTestSetTestCaseMapping
    {
        public Int32 TestSetTestCaseId;
        public Int32 TestSetId;
        public Int32 TestCaseId;
        public Nullable<Int32> OwnerId;
    }
}
