/*
 * Two named entry points for the more-games buttons.
 */
namespace MoreGame
{
    public enum MoreGameType
    {
        moregame_butt_main_entry,
        moregame_butt_game_own,
    }   
}
