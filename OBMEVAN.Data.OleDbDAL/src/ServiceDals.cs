using OBMEVAN.Data.IDAL;

namespace OBMEVAN.Data.OleDbDAL
{
    // The DAL classes OleDalPlug registers that nothing in these parts calls: no members.
    public class AccDoorDal : IAccDoor
    {
    }
    public class UserInfoDal : IUserInfo
    {
    }
    public class DepartmentsDal : IDepartments
    {
    }
    public class AuthGroupDal : IAuthGroup
    {
    }
    public class AuthGroupPermissionsDal : IAuthGroupPermissions
    {
    }
    public class AuthPermissionDal : IAuthPermission
    {
    }
    public class AuthUserDal : IAuthUser
    {
    }
    public class TemplateDal : ITemplate
    {
    }
    public class PersonnelIssuecardDal : IPersonnelIssuecard
    {
    }
    public class PersonnelAreaDal : IPersonnelArea
    {
    }
    public class MachinesDal : IMachines
    {
    }
    public class AccHolidaysDal : IAccHolidays
    {
    }
    public class AccTimesegDal : IAccTimeseg
    {
    }
    public class AccAntibackDal : IAccAntiback
    {
    }
    public class AccInterlockDal : IAccInterlock
    {
    }
    public class AccLinkAgeIoDal : IAccLinkAgeIo
    {
    }
    public class AccFirstOpenDal : IAccFirstOpen
    {
    }
    public class AccLevelsetDal : IAccLevelset
    {
    }
    public class AccFirstOpenEmpDal : IAccFirstOpenEmp
    {
    }
    public class AccMorecardempGroupDal : IAccMorecardempGroup
    {
    }
    public class AccMorecardGroupDal : IAccMorecardGroup
    {
    }
    public class AccMorecardsetDal : IAccMorecardset
    {
    }
    public class AccLevelsetEmpDal : IAccLevelsetEmp
    {
    }
    public class AccLevelsetDoorGroupDal : IAccLevelsetDoorGroup
    {
    }
    public class AccMapDal : IAccMap
    {
    }
    public class AccMapdoorposDal : IAccMapdoorpos
    {
    }
    public class CheckInOutDal : ICheckInOut
    {
    }
    public class LevelDataClassDal : ILevelDataClass
    {
    }
    public class DeptAdminDal : IDeptAdmin
    {
    }
    public class AreaAdminDal : IAreaAdmin
    {
    }
    public class ActionLogDal : IActionLog
    {
    }
    public class DbBackUpLogDal : IDbBackUpLog
    {
    }
    public class IClockDsTimeDal : IIClockDsTime
    {
    }
    public class AccWiegandfmtDal : IAccWiegandfmt
    {
    }
    public class DevCmdsDal : IDevCmds
    {
    }
    public class AttParamDal : IAttParam
    {
    }
    public class FingerVeinDal : IFingerVein
    {
    }
    public class AccReaderDal : IAccReader
    {
    }
    public class AccAuxiliaryDal : IAccAuxiliary
    {
    }
    /// <summary>
    /// This class and CustomReportDAL end in upper-case DAL, so a case-sensitive search for the Dal
    /// suffix misses them.
    /// </summary>
    public class STD_WiegandFmtDAL : ISTD_WiegandFmt
    {
    }
    public class CustomReportDAL : ICustomReport
    {
    }
}
