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
    /// Fills the v6.0 service data objects from the DataModel entities, and turns the filters the clients send
    /// into the filters of the managers
    /// </summary>
    public static class PopulationFunctions
    {
    }
}
