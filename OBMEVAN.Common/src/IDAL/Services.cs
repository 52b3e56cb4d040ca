/*
 * Declares empty interfaces for the remaining tables and device settings, such as doors, users,
 * departments, permissions, templates, time segments, interlocks, maps, logs and report
 * definitions. Having no members, each can serve only as a type, for example as the key an
 * implementation is added and fetched under in a type-keyed container like PluginHost.
 */
namespace OBMEVAN.Data.IDAL
{
    // The services OleDalPlug registers that nothing in these parts calls: declared without members.
    public interface IAccDoor
    {
    }
    public interface IUserInfo
    {
    }
    public interface IDepartments
    {
    }
    public interface IAuthGroup
    {
    }
    public interface IAuthGroupPermissions
    {
    }
    public interface IAuthPermission
    {
    }
    public interface IAuthUser
    {
    }
    public interface ITemplate
    {
    }
    public interface IPersonnelIssuecard
    {
    }
    public interface IPersonnelArea
    {
    }
    /// <summary>
    /// Separate from IDeviceServer, which is the interface that declares the device operations.
    /// </summary>
    public interface IMachines
    {
    }
    public interface IAccHolidays
    {
    }
    public interface IAccTimeseg
    {
    }
    public interface IAccAntiback
    {
    }
    public interface IAccInterlock
    {
    }
    public interface IAccLinkAgeIo
    {
    }
    public interface IAccFirstOpen
    {
    }
    public interface IAccLevelset
    {
    }
    public interface IAccFirstOpenEmp
    {
    }
    public interface IAccMorecardempGroup
    {
    }
    public interface IAccMorecardGroup
    {
    }
    public interface IAccMorecardset
    {
    }
    public interface IAccLevelsetEmp
    {
    }
    public interface IAccLevelsetDoorGroup
    {
    }
    public interface IAccMap
    {
    }
    public interface IAccMapdoorpos
    {
    }
    public interface ICheckInOut
    {
    }
    public interface ILevelDataClass
    {
    }
    public interface IDeptAdmin
    {
    }
    public interface IAreaAdmin
    {
    }
    public interface IActionLog
    {
    }
    public interface IDbBackUpLog
    {
    }
    public interface IIClockDsTime
    {
    }
    public interface IAccWiegandfmt
    {
    }
    public interface IDevCmds
    {
    }
    public interface IAttParam
    {
    }
    public interface IFingerVein
    {
    }
    public interface IAccReader
    {
    }
    public interface IAccAuxiliary
    {
    }
    /// <summary>
    /// Named like the STD_WiegandFmt model class, but declares no member using it.
    /// </summary>
    public interface ISTD_WiegandFmt
    {
    }
    public interface ICustomReport
    {
    }
}
