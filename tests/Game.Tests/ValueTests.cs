/*
 * Stores a value in each Value wrapper through its constructor, then assigns new ones, and checks
 * that both read back unchanged. The values include ones outside the signed range and the int and
 * long limits. The floats 3.25 and -0.0625 are exact binary fractions, so exact equality holds.
 */
using Evlalin;
using Xunit;

namespace Game.Tests
{
	public class ValueTests
	{
		[Fact]
		public void EachValueTypeReadsBackWhatWasStored()
		{
			ValueInt i = new ValueInt(-123456);
			ValueUInt u = new ValueUInt(4000000000u);
			ValueLong l = new ValueLong(-9000000000000000000L);
			ValueULong ul = new ValueULong(18000000000000000000UL);
			ValueFloat f = new ValueFloat(3.25f);
			Assert.Equal(-123456, i.value);
			Assert.Equal(4000000000u, u.value);
			Assert.Equal(-9000000000000000000L, l.value);
			Assert.Equal(18000000000000000000UL, ul.value);
			Assert.Equal(3.25f, f.value);

			i.value = int.MinValue;
			u.value = 7u;
			l.value = long.MaxValue;
			ul.value = 1UL;
			f.value = -0.0625f;
			Assert.Equal(int.MinValue, i.value);
			Assert.Equal(7u, u.value);
			Assert.Equal(long.MaxValue, l.value);
			Assert.Equal(1UL, ul.value);
			Assert.Equal(-0.0625f, f.value);
		}
	}
}
