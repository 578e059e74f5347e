/*
 * Checks IdleNumber, which keeps a value as three-digit groups in threeDigitValues, least
 * significant first. The tests cover adding with carry, subtracting, multiplying, comparing and
 * the HUD string forms.
 */
using Xunit;

public class IdleNumberTests
{
    [Fact]
    public void AddingCarriesIntoTheNextThreeDigits()
    {
        IdleNumber n = new IdleNumber(999);
        n.AddNumber(2);
        // 999 + 2 = 1001, stored as the groups 1 then 1.
        Assert.Equal(new[] { 1, 1 }, n.threeDigitValues);
        n.AddNumber(new IdleNumber(1000000));
        Assert.Equal(1001001d, n.toDouble());
    }

    [Fact]
    public void SubtractingRefusesToGoBelowZero()
    {
        IdleNumber n = new IdleNumber(1500);
        Assert.True(n.SubtractNumber(new IdleNumber(500)));
        Assert.Equal(1000d, n.toDouble());
        Assert.False(n.SubtractNumber(new IdleNumber(1001)));
        Assert.Equal(1000d, n.toDouble());
        Assert.True(n.SubtractNumber(new IdleNumber(1000)));
        // Subtracting 1000 from 1000 leaves a single 0 group, and a later subtraction of 5 leaves
        // it at 0.
        Assert.Equal(new[] { 0 }, n.threeDigitValues);
        n.SubtractNumber(5d);
        Assert.Equal(0, n.GetThreeDigitInt());
        Assert.Equal("0", n.StringVersionC());
    }

    [Fact]
    public void MultiplyingLeavesTheOriginalAloneWhenAGetterIsUsed()
    {
        IdleNumber n = new IdleNumber(250);
        Assert.Equal(1000d, n.GetMultipliedBy(4).toDouble());
        Assert.Equal(250d, n.toDouble());
        n.MultiplyBy(new IdleNumber(1000));
        // 250 × 1000 = 250,000, stored as groups 0 then 250. MultiplyBy changes n itself.
        Assert.Equal(new[] { 0, 250 }, n.threeDigitValues);
    }

    [Fact]
    public void ComparesAcrossThreeDigitGroups()
    {
        IdleNumber big = new IdleNumber(1000000);
        Assert.True(big.IsGreaterThanOrEqualTo(new IdleNumber(999999)));
        Assert.True(big.IsGreaterThanOrEqualTo(new IdleNumber(1000000)));
        Assert.False(new IdleNumber(999999).IsGreaterThanOrEqualTo(big));
        Assert.False(big.IsGreaterThanOrEqualTo(1000001d));
    }

    [Fact]
    public void ShowsTheHudForms()
    {
        Assert.Equal("999", new IdleNumber(999).StringVersionA());
        Assert.Equal("1.234k", new IdleNumber(1234).StringVersionA());
        Assert.Equal("1.2k", new IdleNumber(1234).StringVersionC());
        // StringVersionA keeps three decimals, C keeps one and B keeps none. For example,
        // 1,960,000 rounds to 2.0m.
        Assert.Equal("2.0m", new IdleNumber(1960000).StringVersionC());
        Assert.Equal("12b", new IdleNumber(12345678901d).StringVersionB());
    }
}
