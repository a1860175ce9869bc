/*
 * Checks, with xUnit facts, how Risk splits a rule string into parameters, source, source
 * parameters, operator, thresholds, action and action value. It also checks how Condition turns a
 * starred list of key:value pairs into its map, and that DBConnection returns a configured string
 * for each connection type. Each fact builds its object from a literal, so no test depends on
 * another.
 */
using System;
using System.Globalization;
using RiskMgmtLogic;
using Xunit;

namespace RiskMgmtLogic.Tests
{
    public class RiskTests
    {
        [Fact]
        public void ParsesParametersSourceParametersAndOneCharacterOperator()
        {
            // The text before the first dash gives the parameters after the dot. The next part
            // gives the source and its parameters. The rest, up to the first colon, gives the
            // operator and threshold, so the minus sign of -500 stays with the value.
            Risk risk = new Risk(4, "CMP.P1,P2-MPNL.E,F<-500:TradingLevel:1");

            Assert.Equal(new[] { "P1", "P2" }, risk.Parameter);
            Assert.Equal("MPNL", risk.Source);
            Assert.Equal(new[] { "E", "F" }, risk.SourceParameter);
            Assert.Equal("<", risk.Operator);
            Assert.Equal(-500f, risk.Value);
            Assert.Equal("TradingLevel", risk.Action);
            Assert.Equal("1", risk.ActionValue);
        }

        [Fact]
        public void ReadsTwoCharacterOperatorAndKeepsColonsInTheActionValue()
        {
            // Only the first two colons split off action and action value, so "a:b" stays whole.
            // With no dot, both parameter lists are empty, not null.
            Risk risk = new Risk(0, "CMP-SHARESTRADED>=1000:Alert:a:b");

            Assert.Empty(risk.Parameter);
            Assert.Empty(risk.SourceParameter);
            Assert.Equal(">=", risk.Operator);
            Assert.Equal(1000f, risk.Value);
            Assert.Equal("a:b", risk.ActionValue);
        }

        [Fact]
        public void BetweenAndOutsideOperatorsTakeTwoValues()
        {
            // A two-valued operator reads a comma-split pair, here -100 into Value and 100 into
            // SecondValue.
            Risk between = new Risk(1, "CMP-SHARES-POS" + Constants.BetweenOperator + "-100,100:TradingLevel:15");
            Risk outside = new Risk(2, "CMP-SHARES-POS" + Constants.OutsideOperator + "-100,100:TradingLevel:1");

            Assert.Equal(Constants.BetweenOperator, between.Operator);
            Assert.Equal(-100f, between.Value);
            Assert.Equal(100f, between.SecondValue);
            Assert.Equal(Constants.OutsideOperator, outside.Operator);
            Assert.Equal(100f, outside.SecondValue);
        }

        [Fact]
        public void ThresholdsAreReadWithADecimalPointInACommaCulture()
        {
            // Saved so the finally block restores the culture even when an assertion fails.
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // German culture uses a decimal comma, so passing here shows thresholds are parsed
                // independently of the current culture.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Risk risk = new Risk(5, "CMP-SHARES-POS" + Constants.BetweenOperator + "-1.5,2.25:TradingLevel:15");

                Assert.Equal(-1.5f, risk.Value);
                Assert.Equal(2.25f, risk.SecondValue);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void MalformedRuleCannotBeParsed()
        {
            // A rule without the colon-separated action must throw exactly Exception with this
            // message; Assert.Throws fails on a derived type.
            Exception e = Assert.Throws<Exception>(() => new Risk(3, "CMP-MPNL<-500"));
            Assert.Equal("Cannot parse the risk", e.Message);
        }
    }

    public class ConditionTests
    {
        [Fact]
        public void ValueMapHoldsEachPair()
        {
            // Pairs are separated by an asterisk and split at the colon.
            Condition condition = new Condition("MaximumOrderValue", "E:1*F:0");

            Assert.Equal("1", condition.valueMap["E"]);
            Assert.Equal("0", condition.valueMap["F"]);
        }

        [Fact]
        public void PlainValueLeavesTheMapEmpty()
        {
            // A value with no pairs gives an empty map, not null.
            Assert.Empty(new Condition("TradingPermission", "7").valueMap);
        }
    }

    public class DBConnectionTests
    {
        [Fact]
        public void ReadsTheNamedConnectionStringFromTheConfig()
        {
            // Both connection types are expected to name the same server endpoint in the test
            // configuration.
            Assert.Contains("127.0.0.1,1433", DBConnection.getConnection(ConnectionType.ProductionDB));
            Assert.Contains("127.0.0.1,1433", DBConnection.getConnection(ConnectionType.ReplicateDB));
        }
    }
}
