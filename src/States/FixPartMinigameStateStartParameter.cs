/*
 * Start parameter that hands one Part to the state it starts.
 */
using Common.Managers.States;

namespace States
{
    public class FixPartMinigameStateStartParameter : StartParameter
    {
        public Part part;
    }
}
