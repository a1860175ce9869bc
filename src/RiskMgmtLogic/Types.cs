using System.Data;

namespace RiskMgmtLogic
{
    public enum UpdateType
    {
        RiskChange,
        TradingLevelChange
    }

    public enum DataStatus
    {
        Saved,
        Changed,
        Outdated,
        Current
    }

    /// <summary>
    /// The editor's modes. Regular and Enterprise are other names of Full.
    /// </summary>
    public enum ApplicationInstanceMode
    {
        Full,
        Regular = Full,
        Enterprise = Full,
        Light,
        Alerts
    }

    /// <summary>
    /// Receives the alert rows fetched by Alerts.
    /// </summary>
    public delegate void appendAlerts(DataTable alerts);

    /// <summary>
    /// Receives the status that CompareSettings finds.
    /// </summary>
    public delegate void CompareStatus(DataStatus status);
}
