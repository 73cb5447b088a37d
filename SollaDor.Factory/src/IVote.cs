/*
 * Declares vote creation, deletion by vote and user ID, counter updates, lookup of one VoteInfo,
 * and DataTable lists of friends', hot, own and joined votes.
 */
using System.Data;
using SollaDor.Model;

namespace SollaDor.Factory
{
	public interface IVote
	{
		int Add(VoteInfo Info);
		/// <summary>
		/// Deletion takes the user ID as well as the vote ID.
		/// </summary>
		int Del(int VoteID, int UserID);
		int AddJCnt(int ID);
		int MyAddCnt(int UserID);

		VoteInfo Info(int ID);

		DataTable FriendNewVoteList(int Num ,int UserID);
		DataTable FriendNewJoinVoteList(int Num ,int UserID);

		DataTable HotVote(int Num);

		DataTable MyAddVote(int Num ,int UserID);
		/// <summary>
		/// Overload of MyAddVote that adds a VoteID argument to the Num and UserID pair; both
		/// overloads return a DataTable.
		/// </summary>
		DataTable MyAddVote(int Num, int UserID,int VoteID);
		DataTable MyJoinVote(int Num ,int UserID);
		
		//< summary>
		///朋友投票
		/// </summary>
		/// <param name="UserID">用户编号</param>
		///<param name="VoteID">投票编号唯一投票编号如果投票存在说明有时可以列出如果不否就无</param>
		/// <returns></returns>
		DataTable FriendVote(int UserID, int VoteID);

		
		//< summary>
		///
		/// 除好友投票以外的投票
		/// </summary>
		/// <param name="VoteID"></param>
		/// <param name="UserID"></param>
		/// <returns></returns>
		DataTable OtherVote(int UserID, int VoteID);

	}
}
