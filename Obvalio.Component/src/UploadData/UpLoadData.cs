using System;

namespace Obvalio.Component.UploadData
{
    /// <summary>
    /// 上传数据: one upload of TCPClient, with the state text and time of its last step.
    /// </summary>
    public class UpLoadData
    {
        public string SampleName { get; set; }
        public string Remark { get; set; }
        public DateTime SendTime { get; set; }
    }
}
