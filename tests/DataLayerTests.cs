/*
 * Calls the data layer's paging helpers directly against the test database, without going through
 * pages. It covers UtilPage.GetPage with a named query and SqlConditionInfo filters,
 * UtilPage.GetUserPage for the people search, and Notepad's owner check. Rows are made with Site
 * helpers, and each test checks record counts, page counts and which rows come back.
 */
using System;
using System.Data;
using System.Linq;
using SollaDor.Home;
using SollaDor.Model;
using Xunit;

namespace SollaDor.Tests
{
    public class DataLayerTests
    {
        // The admin's member search: a name filter (LIKE %key%) and a state, paged 2 at a time.
        [Fact]
        public void PagedListCountsRecordsAndPagesAndFilters()
        {
            string key = Site.Unique("pg");
            for (int i = 0; i < 3; i++) Site.NewUser(key + "x" + i, "pass123");
            int rc, pc;

            // Three names match the key at two per page, so rc is 3 and pc is 2 (3 rows over pages
            // of 2, rounded up). The last-made name, x2, heads page one.
            DataTable first = UtilPage.GetPage("UserList_Name_aspx", 1, 2, out rc, out pc, Conditions(key, 10));
            Assert.Equal(3, rc);
            Assert.Equal(2, pc);
            Assert.Equal(2, first.Rows.Count);
            Assert.Equal(key + "x2", first.Rows[0]["UserName"]);

            DataTable last = UtilPage.GetPage("UserList_Name_aspx", 2, 2, out rc, out pc, Conditions(key, 10));
            Assert.Equal(key + "x0", last.Rows.Cast<DataRow>().Single()["UserName"]);

            // State 0 matches none of the new members, while state 5 returns all three.
            Assert.Empty(UtilPage.GetPage("UserList_Name_aspx", 1, 2, out rc, out pc, Conditions(key, 0)).Rows);
            Assert.Equal(0, rc);
            Assert.Equal(3, UtilPage.GetPage("UserList_Name_aspx", 1, 20, out rc, out pc, Conditions(key, 5)).Rows.Count);
        }

        static SqlConditionInfo[] Conditions(string key, int state)
        {
            SqlConditionInfo s = new SqlConditionInfo("@Key", key, TypeCode.String);
            s.Blur = 3;
            return new[] { s, new SqlConditionInfo("@s", state, TypeCode.Int32) };
        }

        [Fact]
        public void PeopleSearchFiltersByProvinceBirthYearAndSex()
        {
            int id = Site.NewUser(Site.Unique("find"), "pass123");
            Site.Scalar("update NT_User set Province=6 where UserID=@p0", id);
            Site.Scalar("update NT_UserInfo set Birthday=@p1, Sex=1 where UserID=@p0", id, new DateTime(1990, 5, 1));
            int rc, pc;
            // Looks for the member in province 6, page 1 of 100. A year of 0 leaves that bound
            // open.
            Func<int, int, int, bool> found = (from, to, sex) =>
                UtilPage.GetUserPage(6, 0, from, to, sex, 0, 1, 100, out rc, out pc).Rows.Cast<DataRow>().Any(r => Convert.ToInt32(r["UserID"]) == id);

            // The member is stored with Sex=1. Sex values 1 and 2 find them and 0 does not. A
            // from-year of 1991 or a to-year of 1989 excludes the 1990 birthday.
            Assert.True(found(1990, 1990, 2));
            Assert.True(found(0, 0, 1));
            Assert.False(found(1991, 0, 2));
            Assert.False(found(0, 1989, 2));
            Assert.False(found(0, 0, 0));
        }

        [Fact]
        public void NotepadIsOpenOnlyToItsOwner()
        {
            Notepad notepad = new Notepad();
            // Matching ids pass, while a zero viewer id against owner 7 does not.
            Assert.True(notepad.Authority(7, 7));
            Assert.False(notepad.Authority(0, 7));
        }
    }
}
