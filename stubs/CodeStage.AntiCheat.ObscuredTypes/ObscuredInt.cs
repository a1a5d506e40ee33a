// Stand-in for the Anti-Cheat Toolkit's ObscuredInt: a plain int, no encryption.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        int value;

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt { value = value };
        }

        public static implicit operator int(ObscuredInt o)
        {
            return o.value;
        }

        public static ObscuredInt operator ++(ObscuredInt o)
        {
            return o.value + 1;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
