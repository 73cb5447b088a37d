/*
 * Single-method contract for storing a report built from DisVoteInfo.
 */
using System.Data.SqlClient;
using SollaDor.Model;
namespace SollaDor.Factory
{
    public interface IDisVote
    {
        //添加举报
       int Add(DisVoteInfo Info);
    }
}
