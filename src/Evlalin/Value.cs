/*
 * Wraps int, uint, long, ulong and float so the stored field holds what a Game.Utility.Plugin
 * method returns for the value, not the value as passed. The constructor and the value setter both
 * pass the value through one method before storing it. The getter passes the field through a
 * paired method before returning it. Each of the five structs uses its own pair of methods.
 */
using Game;

namespace Evlalin
{
    public struct ValueInt
	{
        private int _value;
        public ValueInt( int val ) { this._value = Game.Utility.Plugin.uVhPCqi4CwDGvN3vt2mydhjV2yZJDahq(val); }
        public int value {
            get { return Game.Utility.Plugin.LQnKjnJbK5GsSqSiQDQw2g82fmvZ9gJQ( this._value ); }
            // Compound updates such as value++ run the getter and then the setter, so each round
            // trip goes through both methods.
            set { this._value = Game.Utility.Plugin.uVhPCqi4CwDGvN3vt2mydhjV2yZJDahq( value ); }
        }
    };

    public struct ValueUInt
	{
        private uint _value;
        public ValueUInt( uint val ) { this._value = Game.Utility.Plugin.VKDi3xFKB8N66SPxJeaUTmy4FyyQevv4(val); }
        public uint value {
            get { return Game.Utility.Plugin.nQQkjVuSeDzM2HMpPaqz7zCWppXp3vrr( this._value ); }
            set { this._value = Game.Utility.Plugin.VKDi3xFKB8N66SPxJeaUTmy4FyyQevv4( value ); }
        }
    };

    public struct ValueLong
	{
        private long _value;
        public ValueLong( long val ) { this._value = Game.Utility.Plugin.kr5TEN86ypyMxtffVSDnniEugn2RjKAp(val); }
        public long value {
            get { return Game.Utility.Plugin.H4HGA48fSiaM2Dw4V7kVD5JpDpPcgPmB( this._value ); }
            set { this._value = Game.Utility.Plugin.kr5TEN86ypyMxtffVSDnniEugn2RjKAp( value ); }
        }
    };

    public struct ValueULong
	{
        private ulong _value;
        public ValueULong( ulong val ) { this._value = Game.Utility.Plugin.MSQxhKMmntDHTaXX9mLSCT2iSWpBzpgu(val); }
        public ulong value {
            get { return Game.Utility.Plugin.AfpprqYr8Ja2FyycskDm45xudErtkNXh( this._value ); }
            set { this._value = Game.Utility.Plugin.MSQxhKMmntDHTaXX9mLSCT2iSWpBzpgu( value ); }
        }
    };

    /// <summary>
    /// Same pattern for float, with its own pair of methods.
    /// </summary>
    public struct ValueFloat
    {
        private float _value;
        public ValueFloat( float val ) { this._value = Game.Utility.Plugin.jfYZnYwBpnwY6RUBXqMUvYRB2jGQKAHs( val ); }
        public float value {
            get { return Game.Utility.Plugin.MYjqskvqcuU6mQrsgehzJrk5TY5eXQnS( this._value ); }
            set { this._value = Game.Utility.Plugin.jfYZnYwBpnwY6RUBXqMUvYRB2jGQKAHs( value ); }
        }
    };
}
