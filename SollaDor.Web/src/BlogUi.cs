/*
 * Formats blog fields for display. Content and title are HTML-encoded, the comment count becomes
 * plain text, and the read count becomes a link to its article page. The two text methods map null
 * or DBNull to a fixed result.
 */
using System;

using SollaDor.Model;
using SollaDor.Common;
namespace SollaDor.Web
{
    public class BlogUi
    {
        /// <summary>
        /// 获取BlogModel里面的Content摘要
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string GetContent(object input)
        {

            if (input == null||input==DBNull.Value)
                return string.Empty;
            // Encoding happens before the cut, so the 60-character limit counts encoded
            // characters. For example, a 61-character encoded string becomes its first 60
            // characters plus "...", 63 in all.
            string content = Input.HtmlEncode(input.ToString());
            if (content.Length > 60)
                return content.Substring(0, 60) + "...";
            else
                return content;
        }

        /// <summary>
        /// 获取BlogModel里面的Title
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string GetTitle(object input)
        {
            if (input == null||input==DBNull.Value )
                return "无标题";
            return Input.HtmlEncode(input.ToString());
        }

        /// <summary>
        /// 获取BlogModel里面的点评数
        /// </summary>
        /// <param name="blogid"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string GetComments(object blogid, object input)
        {

            // Convert.ToInt32 turns null into 0. Any count below 1, such as -2, is reported as
            // "0".
            int comments = Convert.ToInt32(input);

            if(comments <1)
                return "0";
            return comments.ToString();
        }

        /// <summary>
        /// 获取BlogModel里面的阅读（带链接）
        /// </summary>
        /// <param name="blogid"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string GetReads(object blogid, object input)
        {
            
            int reads = Convert.ToInt32(input);
            
            // A count below 1 returns plain text with no link. For example, reads 5 with blogid 12
            // gives a link to article.aspx?r=12 showing 5 and the label.
            if(reads <1)
                return "没有阅读";
            //点击查看该日志
            return "<a href=\"article.aspx?r=" + blogid + "\">" + reads + " 次阅读</a>";
        }

    }
}
