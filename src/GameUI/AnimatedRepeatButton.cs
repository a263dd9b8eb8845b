/*
 * A repeat button subtype that adds nothing to SimpleRepeatButton's pointer tracking.
 */
namespace GameUI
{
    public class AnimatedRepeatButton : SimpleRepeatButton
    {
    }
}
