/*
 * Pair of free strings, invitee and postscript, with no validation.
 */
namespace SollaDor.Model
{
    public class InviteInfo
    {
        public string Invitee { get; set; }
        public string Postscript { get; set; }
    }
}
