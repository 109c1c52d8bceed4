using System;

namespace Branonor.ElsaLix.Business
{
    public class TestCaseManager : ManagerBase
    {
    }
}
