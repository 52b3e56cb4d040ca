/*
 * Connects the OleDb data layer to the host application as a plugin. Load copies the application's
 * connection string into the static settings of DbHelperOleDb and DbHelperOleDbEx. It subscribes
 * to the connection-string-changed event to keep them in step, and registers one DAL object per
 * IDAL interface as an application service. UnLoad reverses this: it drops the handler and removes
 * each registered service whose object is an instance of a type from this assembly. IAccDoor
 * serves as the marker for both steps, so the group is added only when that service is absent and
 * removed only when it is present.
 */
using System;
using System.ComponentModel.Design;
using OBMEVAN.Data.IDAL;
using OBMEVAN.Framework;
using OBMEVAN.Data.DBUtility;

namespace OBMEVAN.Data.OleDbDAL
{
    /// <summary>
    /// Application and PlugAssembly are not declared in this class and come from PluginBase.
    /// </summary>
    public class OleDalPlug:PluginBase
    {
        public OleDalPlug()
            : base()
        {
            // PlugAssembly must point at this assembly, because UnLoad scans its types to decide
            // which services to remove.
            this.PlugAssembly = typeof(OleDalPlug).Assembly;
        }

        public override void Load()
        {
            base.Load();
            // Without an Application nothing is wired up, and UnLoad makes the same check before
            // undoing anything.
            if (this.Application != null)
            {
                // The handler is attached before the first copy, so any later change to
                // Application.ConnectionString reaches both helpers through it.
                this.Application.ConnectionStringCahengedEvent+=new EventHandler(Application_ConnectionStringCahengedEvent);
                DbHelperOleDb.connectionString = Application.ConnectionString;
                DbHelperOleDbEx.ConnectionString = Application.ConnectionString;
                // If IAccDoor is already registered, none of the services below are added, not
                // even those for interfaces that are still unregistered. The check is made once
                // for the whole group.
                if (Application.GetService(typeof(IAccDoor)) == null)
                {
                    //门禁门户
                    OBMEVAN.Data.OleDbDAL.AccDoorDal accDoor = new AccDoorDal();
                    // Every service in this block is registered under its IDAL interface with a
                    // newly created DAL object of this assembly.
                    Application.AddService(typeof(IAccDoor), accDoor);
                    OBMEVAN.Data.OleDbDAL.UserInfoDal user = new UserInfoDal();
                    Application.AddService(typeof(IUserInfo), user);
                    //部门管理
                    OBMEVAN.Data.OleDbDAL.DepartmentsDal Depart = new DepartmentsDal();
                    Application.AddService(typeof(IDepartments), Depart);
                    OBMEVAN.Data.OleDbDAL.AuthGroupDal AuthGroup = new AuthGroupDal();
                    Application.AddService(typeof(IAuthGroup), AuthGroup);
                    OBMEVAN.Data.OleDbDAL.AuthGroupPermissionsDal AuthGroupPermission = new AuthGroupPermissionsDal();
                    Application.AddService(typeof(IAuthGroupPermissions), AuthGroupPermission);
                    OBMEVAN.Data.OleDbDAL.AuthPermissionDal AuthPermission = new AuthPermissionDal();
                    Application.AddService(typeof(IAuthPermission), AuthPermission);
                    OBMEVAN.Data.OleDbDAL.AuthUserDal AuthUser = new AuthUserDal();
                    Application.AddService(typeof(IAuthUser), AuthUser);
                    //人事管理
                    OBMEVAN.Data.OleDbDAL.TemplateDal Template = new TemplateDal();
                    Application.AddService(typeof(ITemplate), Template);
                    OBMEVAN.Data.OleDbDAL.PersonnelIssuecardDal PersonCard = new PersonnelIssuecardDal();
                    Application.AddService(typeof(IPersonnelIssuecard), PersonCard);
                    OBMEVAN.Data.OleDbDAL.PersonnelAreaDal PersonArea = new PersonnelAreaDal();
                    Application.AddService(typeof(IPersonnelArea), PersonArea);
                    OBMEVAN.Data.OleDbDAL.MachinesDal Machines = new MachinesDal();
                    Application.AddService(typeof(IMachines), Machines);
                    OBMEVAN.Data.OleDbDAL.AccHolidaysDal AccHolidays = new AccHolidaysDal();
                    Application.AddService(typeof(IAccHolidays), AccHolidays);
                    OBMEVAN.Data.OleDbDAL.AccTimesegDal AccTimeseg = new AccTimesegDal();
                    Application.AddService(typeof(IAccTimeseg), AccTimeseg);
                    //Acc门禁
                    OBMEVAN.Data.OleDbDAL.AccAntibackDal AccAntiback = new AccAntibackDal();
                    Application.AddService(typeof(IAccAntiback), AccAntiback);
                    OBMEVAN.Data.OleDbDAL.AccInterlockDal AccInterlock = new AccInterlockDal();
                    Application.AddService(typeof(IAccInterlock), AccInterlock);
                    OBMEVAN.Data.OleDbDAL.AccLinkAgeIoDal AccLinkAgeIo = new AccLinkAgeIoDal();
                    Application.AddService(typeof(IAccLinkAgeIo), AccLinkAgeIo);
                    OBMEVAN.Data.OleDbDAL.AccFirstOpenDal AccFirstOpen = new AccFirstOpenDal();
                    Application.AddService(typeof(IAccFirstOpen), AccFirstOpen);
                    OBMEVAN.Data.OleDbDAL.AccLevelsetDal AccLevelSet = new AccLevelsetDal();
                    Application.AddService(typeof(IAccLevelset), AccLevelSet);
                    OBMEVAN.Data.OleDbDAL.AccFirstOpenEmpDal AccFirstOpenEmp = new AccFirstOpenEmpDal();
                    Application.AddService(typeof(IAccFirstOpenEmp), AccFirstOpenEmp);
                    OBMEVAN.Data.OleDbDAL.AccMorecardempGroupDal AccMore = new AccMorecardempGroupDal();
                    Application.AddService(typeof(IAccMorecardempGroup), AccMore);
                    OBMEVAN.Data.OleDbDAL.AccMorecardGroupDal AccMoreG = new AccMorecardGroupDal();
                    Application.AddService(typeof(IAccMorecardGroup), AccMoreG);
                    OBMEVAN.Data.OleDbDAL.AccMorecardsetDal AccMoreSet = new AccMorecardsetDal();
                    Application.AddService(typeof(IAccMorecardset), AccMoreSet);
                    OBMEVAN.Data.OleDbDAL.AccLevelsetEmpDal AccLevelEmp = new AccLevelsetEmpDal();
                    Application.AddService(typeof(IAccLevelsetEmp), AccLevelEmp);
                    OBMEVAN.Data.OleDbDAL.AccLevelsetDoorGroupDal AccLevelDoor = new AccLevelsetDoorGroupDal();
                    Application.AddService(typeof(IAccLevelsetDoorGroup), AccLevelDoor);
                    OBMEVAN.Data.OleDbDAL.AccMapDal AccMap = new AccMapDal();
                    Application.AddService(typeof(IAccMap), AccMap);
                    OBMEVAN.Data.OleDbDAL.AccMapdoorposDal Accmapdoorpos = new AccMapdoorposDal();
                    Application.AddService(typeof(IAccMapdoorpos), Accmapdoorpos);
                    OBMEVAN.Data.OleDbDAL.AccMonitorLogDal AccMonitorLog = new AccMonitorLogDal();
                    Application.AddService(typeof(IAccMonitorLog), AccMonitorLog);
                    OBMEVAN.Data.OleDbDAL.CheckInOutDal CheckInout = new CheckInOutDal();
                    Application.AddService(typeof(ICheckInOut), CheckInout);
                    OBMEVAN.Data.OleDbDAL.LevelDataClassDal LevelDDC = new LevelDataClassDal();
                    Application.AddService(typeof(ILevelDataClass), LevelDDC);
                    OBMEVAN.Data.OleDbDAL.DeptAdminDal DeptAdmin = new DeptAdminDal();
                    Application.AddService(typeof(IDeptAdmin), DeptAdmin);
                    //区域管理增加
                    OBMEVAN.Data.OleDbDAL.AreaAdminDal AreaAdmin = new AreaAdminDal();
                    Application.AddService(typeof(IAreaAdmin), AreaAdmin);
                    OBMEVAN.Data.OleDbDAL.ActionLogDal Actionlog = new ActionLogDal();
                    Application.AddService(typeof(IActionLog), Actionlog);
                    //数据库备份设置定时备份
                    OBMEVAN.Data.OleDbDAL.DbBackUpLogDal DblogBack = new DbBackUpLogDal();
                    Application.AddService(typeof(IDbBackUpLog), DblogBack);
                    OBMEVAN.Data.OleDbDAL.IClockDsTimeDal IClockDsTime = new IClockDsTimeDal();
                    Application.AddService(typeof(IIClockDsTime), IClockDsTime);
                    OBMEVAN.Data.OleDbDAL.AccWiegandfmtDal AccWiefmt = new AccWiegandfmtDal();
                    Application.AddService(typeof(IAccWiegandfmt), AccWiefmt);
                    OBMEVAN.Data.OleDbDAL.DevCmdsDal DevCmds = new DevCmdsDal();
                    Application.AddService(typeof(IDevCmds), DevCmds);
                    OBMEVAN.Data.OleDbDAL.AttParamDal AttPara = new AttParamDal();
                    Application.AddService(typeof(IAttParam), AttPara);
                    OBMEVAN.Data.OleDbDAL.FingerVeinDal FingerV = new FingerVeinDal();
                    Application.AddService(typeof(IFingerVein), FingerV);
                    OBMEVAN.Data.OleDbDAL.AccReaderDal AccReader = new AccReaderDal();
                    Application.AddService(typeof(IAccReader), AccReader);
                    OBMEVAN.Data.OleDbDAL.AccAuxiliaryDal AccAuxi = new AccAuxiliaryDal();
                    Application.AddService(typeof(IAccAuxiliary), AccAuxi);
                    // 新增 脸部 处理 接口
                    OBMEVAN.Data.OleDbDAL.FaceTempDal FaceTemp = new FaceTempDal();
                    // FaceTempDal backs IFaceTemp; being a type of this assembly, it is found and
                    // removed by the scan in UnLoad.
                    Application.AddService(typeof(IFaceTemp), FaceTemp);
                    OBMEVAN.Data.OleDbDAL.STD_WiegandFmtDAL STD_WiegandFmt = new STD_WiegandFmtDAL();
                    Application.AddService(typeof(ISTD_WiegandFmt), STD_WiegandFmt);
                    //自定义报表
                    Application.AddService(typeof(ICustomReport), new OBMEVAN.Data.OleDbDAL.CustomReportDAL());
                    Application.AddService(typeof(IReportField), new OBMEVAN.Data.OleDbDAL.ReportFieldDAL());
                }
            }
        }

        /// <summary>
        /// Runs when the application reports a changed connection string and copies the new value
        /// into both static helper settings, so later queries from every DAL here use it.
        /// </summary>
        void Application_ConnectionStringCahengedEvent(object sender, EventArgs e)
        {           
            DbHelperOleDb.connectionString = Application.ConnectionString;
            DbHelperOleDbEx.ConnectionString = Application.ConnectionString;
        }

        public override void UnLoad()
        {
            base.UnLoad();
            if (this.Application != null)
            {
                // A new delegate for the same method on this instance compares equal to the one
                // added in Load, so this removes the original subscription.
                this.Application.ConnectionStringCahengedEvent -= new EventHandler(Application_ConnectionStringCahengedEvent);
                // A registered IAccDoor is taken as the sign that Load added the group; otherwise
                // no service is removed.
                if (Application.GetService(typeof(IAccDoor)) != null)
                {
                    Application.RemoveService(typeof(IAccDoor));
                    //其余服务：本插件的DAL对象所提供的每个接口
                    foreach (Type type in PlugAssembly.GetTypes())
                    {
                        // For each type in this assembly and each interface it implements, the
                        // registered service is removed only if it is an instance of that type, so
                        // an object registered for the same interface by other code stays.
                        // IsInstanceOfType returns false for null, so interfaces with no
                        // registered service are passed over.
                        foreach (Type service in type.GetInterfaces())
                        {
                            if (type.IsInstanceOfType(Application.GetService(service)))
                            {
                                Application.RemoveService(service);
                            }
                        }
                    }
                }
            }
        }
    }
}
