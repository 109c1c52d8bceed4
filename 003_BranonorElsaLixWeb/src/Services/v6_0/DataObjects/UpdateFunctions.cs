using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v6_0.DataObjects
{
    /// <summary>
    /// Copies the values of the v6.0 service data objects sent by the clients onto the DataModel entities
    /// </summary>
    public static class UpdateFunctions
    {
    }
}
