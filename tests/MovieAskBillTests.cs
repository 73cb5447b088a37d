using System;
using System.Collections.Generic;
using Xunit;

namespace SollaDor.Tests
{
    public class MovieAskBillTests
    {
        static Site Member(out int id, out string name)
        {
            name = Site.Unique("mv");
            id = Site.NewUser(name, "pass123");
            Site.Scalar("update NT_User set LoginTimes=2 where UserID=@p0", id);
            Site s = new Site();
            s.Login(name, "pass123");
            return s;
        }

        [Fact]
        public void TmpTry()
        {
            int id = Site.NewUser("mv14try", "pass123");
            Site.Scalar("update NT_User set LoginTimes=2, integral=500 where UserID=@p0", id);
        }
    }
}
