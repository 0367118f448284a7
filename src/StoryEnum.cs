/*
 * Groups the integer codes the story system uses for character side, scene effects, entry and exit
 * movement, expression, mood, motion, brightness and text frame type. The values are written out
 * because story data holds plain ints that code casts to these types, as StoryDialog does when it
 * turns textBg into a TextFrame, so changing a number changes how stored data is read.
 */
using UnityEngine;

public class StoryEnum {
    /// <summary>
    /// Picks the left or right slot in StoryCharManager, CharDetail and StoryDialog; any other
    /// value makes their switches throw NotSupportedException.
    /// </summary>
    public enum Direct
    {
        Left        = 0,
        Right       = 1,
    }
    public enum SceneStatus
    {
        Idle                                        = 0,
        Move                                        = 1,
        Flare                                       = 2,
        Shake                                       = 3,
        Brighten                                 = 4,
        Darken                                    = 5,
        WhiteAlpha                            = 6,
        BlackAlpha                            = 7,
        WhiteSpeedLine                   = 8,
        BlackSpeedLine                   = 9,
        ChangeEffect                         = 10,
    }
    public enum AdmissionType
    {
        Straight                                  = 0,
        Left                                          = 1,
        Right                                        = 2,
        Bottom                                    = 3,
    }
    public enum ExitType
    {
        Stay                                        = 0,
        Left                                          = 1,
        Right                                        = 2,
        Bottom                                    = 3,
        BottomShake                        = 4,
    }
    /// <summary>
    /// Value 0 matters to CharDetail: a non-speaker whose otherExpression is 0 keeps its previous
    /// expression.
    /// </summary>
    public enum Expression
    {
        Default                                    = 0,
        Normal                                    = 1,
        Joy                                             = 2,
        Angry                                     = 3,
        Sad                                            = 4,
        Happy                                     = 5,
        Surprise                                  = 6,
        Confused                               = 7,
        Unwilling                                 = 8,
        SinisterSmile                           = 9,
        Shy                                            = 10,
    }
    public enum Mood
    {
        None                                       = 0,
        Amaze                                    = 1,
        Sweating                                = 2,
        Angry                                     = 3,
        Racket                                    = 4,
        Surprise                                  = 5,
        Doubt                                      = 6,
        Discover                                  = 7,
    }
    public enum Dynamic
    {
        None                                       = 0,
        Shake                                    = 1,
        Bobs                                       = 2,
    }
    /// <summary>
    /// CharDetail.Brightness takes its value from extraEffectType for the characters listed in
    /// extraEffect, and 0 for all others.
    /// </summary>
    public enum Brightness
    {
        Normal                                   = 0,
        BlackAlpha                            = 1,
    }
    /// <summary>
    /// Values 0 to 2 are off-screen frames that make StoryDialog throw; values 3 to 5 are dialogue
    /// frames, and StoryDialog also uses the value as an index into its dialogs array.
    /// </summary>
    public enum TextFrame
    {
        OffScreenNone                      = 0,
        OffScreenLow                        = 1,
        OffScreenHigh                       = 2,
        DialogLow                              = 3,
        DialogHigh                             = 4,
        DialogOS                               = 5,
    }
}
