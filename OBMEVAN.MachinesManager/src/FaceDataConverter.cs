/*
 * Combines one person's face template records into a single FaceTemp whose template bytes are the
 * parts joined in FaceId order.
 */
using System.Collections.Generic;
using System.Linq;
using OBMEVAN.Data.Model;

namespace OBMEVAN.MachinesManager.UDisk
{
    /// <summary>
    /// 人脸数据转换
    /// </summary>
    public static class FaceDataConverter
    {
        /// <summary>
        /// 把一个人的多条人脸模板合并为一条：模板按 FaceId 顺序相接，Size 为各条之和，其余取自第一条
        /// </summary>
        public static FaceTemp MergeDBFace(List<FaceTemp> lstFace)
        {
            // Header fields come from the list's first element as passed, not from the lowest
            // FaceId. An empty list throws ArgumentOutOfRangeException here.
            FaceTemp first = lstFace[0];
            // OrderBy is stable, so parts with equal FaceId keep their input order.
            List<FaceTemp> ordered = lstFace.OrderBy(f => f.FaceId).ToList();
            // Size adds up the stored Size fields, so parts of 100 and 200 give 300, rather than
            // counting bytes. A null Template contributes no bytes.
            return new FaceTemp
            {
                TemplateId = first.TemplateId,
                UserId = first.UserId,
                Pin = first.Pin,
                FaceId = first.FaceId,
                Valid = first.Valid,
                Reserve = first.Reserve,
                ActiveTime = first.ActiveTime,
                VFCOUNT = first.VFCOUNT,
                FaceType = first.FaceType,
                Size = ordered.Sum(f => f.Size),
                Template = ordered.SelectMany(f => f.Template ?? new byte[0]).ToArray()
            };
        }
    }
}
