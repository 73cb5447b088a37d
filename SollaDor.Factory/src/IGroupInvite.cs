/*
 * Group invitation contract: Add stores a GroupInviteInfo, and Reponse records the answer.
 */
using System.Data.SqlClient;
using SollaDor.Model;
namespace SollaDor.Factory
{
    public interface IGroupInvite
    {
        int Add(GroupInviteInfo Info);
        int Reponse(GroupInviteInfo Info);
    }
}
