using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MsSqlModel
{
    /// <summary>
    /// One row per client machine request. Every text field holds at most 100 characters, checked
    /// on save. PhysicalMemory is stored as text, so queries cannot compare or sum it as a number
    /// without converting it. requesttime must be set before saving.
    /// </summary>
    public class ScreenRequest
    {
        /// <summary>
        /// ID
        /// </summary>
        [Key]
        [MaxLength(50)]
        public String Id { get; set; }



        /// <summary>
        /// 客户端网卡MAC地址
        /// </summary>
        [MaxLength(100)]
        public String MacAddress { get; set; }

        /// <summary>
        /// CPUID
        /// </summary>
        [MaxLength(100)]
        public String CpuID { get; set; }

        /// <summary>
        /// DISK ID
        /// </summary>
        [MaxLength(100)]
        public String DiskID { get; set; }

        /// <summary>
        /// 客户端IP
        /// </summary>
        [MaxLength(100)]
        public String IpAddress { get; set; }

        /// <summary>
        /// 登录到Windows的用户名
        /// </summary>
        [MaxLength(100)]
        public String LoginUserName { get; set; }

        /// <summary>
        /// 客户端计算机名
        /// </summary>
        [MaxLength(100)]
        public String ComputerName { get; set; }

        /// <summary>
        /// 操作系统类型，如Win32NT WinCE Unix
        /// </summary>
        [MaxLength(100)]
        public String SystemType { get; set; }

        /// <summary>
        /// 客户端物理内存总量
        /// </summary>
        [MaxLength(100)]
        public String PhysicalMemory { get; set; }

        /// <summary>
        /// 请求时间
        /// </summary>
        public DateTime requesttime { get; set; }

    }
}
