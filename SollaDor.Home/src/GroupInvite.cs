/*
 * Forwards group invitations to an IGroupInvite data object from the factory. Add stores a new
 * invitation and Reponse records the answer to one, each returning the data object's integer
 * result.
 */
using SollaDor.Model;

namespace SollaDor.Home
{
    public class GroupInvite
    {
        private SollaDor.Factory.IGroupInvite dal;
        public GroupInvite()
        {
            dal = SollaDor.Factory.DataAccess.CreateGroupInvite();
        }

        public int Add(GroupInviteInfo Info)
        {
            return dal.Add(Info);
        }

        /// <summary>
        /// 邀请接受与拒绝
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        public int Reponse(GroupInviteInfo Info)
        {
            return dal.Reponse(Info);
        }
    }
}
