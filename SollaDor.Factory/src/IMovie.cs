/*
 * Movie catalogue contract covering rankings and random picks, want-to-see lists, sorts and their
 * links to movies, movie and poster management, locking, per-user comments and scores, and
 * user-submitted URLs.
 */
using System.Data;
using System.Data.SqlClient;
using SollaDor.Model;
namespace SollaDor.Factory
{
    public interface IMovie
    {
        DataTable GetTopMovie(int Num, int flg);
        DataTable RandMovie();
        //好友想看的电影
        DataTable FriendThinkLookMovie(int UsreID);
        //我想看的电影
        DataTable MyThinkLookMovie(int UserID);
        DataTable getTopFriendMovie(int UserID);
        DataTable FriendMovieComm(int UserID, int MovieID);
        //添加电影分类
        int AddMovieSort(string SortName);
        /// <summary>
        /// Takes MovieSortInfo, while the MovieSortInfo method below returns Dict_MovieSortInfo.
        /// These are two distinct types despite the shared name.
        /// </summary>
        int AddSortForMovie(MovieSortInfo Info);
        DataTable getMoviePostFileForSort(int SortID);
        DataTable getMovieUpFileForSort(int SortID);
        DataTable getSortForMovie(int movieid);
        DataTable getMovieForSort(int SortID);
        DataTable getDictMovieSortList();
        //编辑电影分类
        int EditMovieSort(string SortName, int ID);
        Dict_MovieSortInfo MovieSortInfo(int ID);
        //删除电影分类
        int DelMovieSort(int ID);
        DataTable getMovieGut(int MovieID);
        //添加电影
        int AddMovie(MovieInfo Info);
        //编辑电影
        int EditMovie(MovieInfo Info);
        //删除电影
        int DelMovie(int MovieID);
        DataTable getMoviePoster(int movieid);
        MoviePosterInfo getMoviePosterInfo(int ID);
        int DelMoviePoster(int ID);
        int LockMovie(int id, int islock);
        int SetPosterFile(int MovieID, string PosterFile);
        string getComment(int UserID, int MovieID);
        int getScore(int UserID, int MovieID);
        /// <summary>
        /// Comments and scores are stored per (UserID, MovieID) pair and read back through
        /// getComment and getScore with the same pair.
        /// </summary>
        int SaveComment(int UserID, int MovieID, string Comment);
        int SaveScore(int UserID, int MovieID, int Score);
        /// <summary>
        /// UpdateWanna and UpdateWonna differ by one letter and share a signature, so check which
        /// one a caller means before changing either.
        /// </summary>
        int UpdateWanna(int MovieID, int UserID, bool tag);
        int UpdateWonna(int MovieID, int UserID, bool tag);
        //电影信息
        MovieInfo GetMovieInfo(int MovieID);
        int InsertMovieURL(int MovieID, int UserID, string MovieName, string MovieURL, int isLock);
        string GetMovieSortName(int SortID);
        DataTable GetMovieUserList(int MovieID);
        int AddMoviePoster(MoviePosterInfo Info);
    }
}
