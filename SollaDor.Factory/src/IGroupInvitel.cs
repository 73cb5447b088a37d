/*
 * Declares the same two members as IGroupInvite, but as a separate type built by
 * CreateGroupInvitel.
 */
using System.Data.SqlClient;
using SollaDor.Model;
namespace SollaDor.Factory
{
    public interface IGroupInvitel
    {
        int Add(GroupInviteInfo Info);
        int Reponse(GroupInviteInfo Info);
    }
}
