namespace RiskMgmtLogic
{
    public class Constants
    {
        /// <summary>
        /// The operators that take two values, "low,high".
        /// </summary>
        public const string BetweenOperator = "><";
        public const string OutsideOperator = "<>";

        /// <summary>
        /// GroupIDs of the trading-level and trading-permission rows of the risk option data.
        /// </summary>
        public const int TradingLevelsGroupID = 20;
        public const int TradingPermissionsGroupID = 30;

        public const string DefaultTradingLevelCondition = "TradingPermission";
        public const string DefaultTradingPermissionCondition = "MasterTradingPermission";

        /// <summary>
        /// The config servers' admin port.
        /// </summary>
        public const int ConfigServerAdminPort = 7010;
    }
}
