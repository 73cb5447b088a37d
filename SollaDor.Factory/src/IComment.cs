/*
 * Comment contract keyed by a target id plus a Type string, so one implementation from
 * DataAccess.CreateComment serves several kinds of content.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SollaDor.Factory
{
    public interface IComment
    {
        IDataReader GetCommentList(int id, string Type);
        int GetCommentCount(int id, string Type);
        void DelComment(int UserID, int id, string Type);
        int AddComment(int UserID, string Type, int InfoID, string Content, int CommentID);
    }
}
