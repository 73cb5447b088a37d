/*
 * Declares vote options: adding, AddCnt by ID, single lookup, and listing per vote; a second
 * OptionList overload also takes UserID and returns a bool through out tf.
 */
using SollaDor.Model;
using System.Collections.Generic;

namespace SollaDor.Factory
{
    public   interface IVoteOption
    {
       
        int  Add(VoteOptionInfo Info);
        int AddCnt(int ID);

        VoteOptionInfo Info(int ID);
        List<VoteOptionInfo> OptionList(int VoteID);
        //是否选中
        List<VoteOptionInfo> OptionList(int VoteID,int UserID,out bool tf);
       
    }
}
