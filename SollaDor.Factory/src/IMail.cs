/*
 * Site-message contract for writing, replying, deleting, reading and counting letters and for
 * resetting the notice count. getAllByID fetches a whole conversation, keyed by the ID of its
 * first letter.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using SollaDor.Model;
namespace SollaDor.Factory
{
    public interface IMail
    {
        //写信
        int Add(Mailinfo Info);
        //删信-收件箱
        int Del(int dType , int LetterID  , int UserID);
        //回信
        int Reply(Mailinfo Info);
        //短信阅读
        int Read(int LetterID, int UserID);
        //短信提示清零
        void UpdateNoticeMode(int UserID);
        //最新短信内容
        string getNewReContent(int LetterID, bool isMy ,int UserID );
        //总短信数
        int getNewReCNT(int LetterID, int UserID );
        //收件箱未读短信
        int InBoxCount(int UserID);
        //短信详细
        Mailinfo Info(int ID);
        //会话中的全部短信(ID为首信编号)
        List<Mailinfo> getAllByID(int ID);
    }
}
