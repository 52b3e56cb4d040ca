/*
 * Declares data access for face template rows keyed by TEMPLATEID: single and list add and update,
 * deletion by id, filter or pin list, DataRow conversion, filtered queries, per-user template
 * counts, nested pin-to-face lookups and column projection.
 */
using System.Collections.Generic;
using System.Data;
using OBMEVAN.Data.Model;

namespace OBMEVAN.Data.IDAL
{
    /// <summary>
    /// 接口层:FaceTemp
    /// </summary>
    public interface IFaceTemp
    {
        int GetMaxId();
        bool Exists(int TEMPLATEID);
        int Add(FaceTemp model);
        /// <summary>
        /// The list overloads of Add and Update return nothing, unlike the single-row ones, so
        /// callers get no count back.
        /// </summary>
        void Add(List<FaceTemp> list);
        bool Update(FaceTemp model);
        void Update(List<FaceTemp> list);
        bool Delete(int TEMPLATEID);
        bool DeleteList(string strWhere);
        bool DeleteByPinList(string PinList);
        FaceTemp DataConvert(DataRow dr);
        FaceTemp GetModel(int TEMPLATEID);
        DataSet GetList(string strWhere);
        Dictionary<int, int> GetUserId_FaceTempCountDic(string Filter);
        void InitTable();
        Dictionary<int, Dictionary<int, int>> GetPIN_FaceIdDic();
        DataTable GetFields(string Fields, string strWhere);
    }
}
