// Stand-in for the Anti-Cheat Toolkit's ObscuredBool: a plain bool, no encryption.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredBool
    {
        bool value;

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool { value = value };
        }

        public static implicit operator bool(ObscuredBool o)
        {
            return o.value;
        }
    }
}
