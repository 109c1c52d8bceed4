using System;

namespace Branonor.ElsaLix.Business
{
    public class TestSetManager : ManagerBase
    {
    }
}
