/*
 * Int-backed playback modes numbered from zero: play once, repeat, or ping-pong.
 */
namespace Fx
{
    public enum LoopType : int
    {
        Once,
        Loop,
        PingPong
    }
}
