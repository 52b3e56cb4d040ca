/*
 * Holds one face template row: the template bytes and their size, the owner by both UserId and
 * Pin, the face slot, validity, reserve, active time and count fields, with FaceType held in a
 * single byte.
 */
namespace OBMEVAN.Data.Model
{
    /// <summary>
    /// 实体类:FaceTemp(人脸模板)
    /// </summary>
    public class FaceTemp
    {
        public int TemplateId { get; set; }
        public int UserId { get; set; }
        public int Size { get; set; }
        public string Pin { get; set; }
        public int FaceId { get; set; }
        public int Valid { get; set; }
        public int Reserve { get; set; }
        public int ActiveTime { get; set; }
        public int VFCOUNT { get; set; }
        public byte[] Template { get; set; }
        public byte FaceType { get; set; }
    }
}
