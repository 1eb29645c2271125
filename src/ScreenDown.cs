/*
 * Holds one record of a client IP and its request time, keyed by a string Id, with annotations
 * marking Id as the key and capping both strings at 50 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MsSqlModel
{
    public class ScreenDown
    {
        /// <summary>
        /// ID
        /// </summary>
        [Key]
        [MaxLength(50)]
        public String Id { get; set; }


        /// <summary>
        /// 客户端IP
        /// </summary>
        [MaxLength(50)]
        public String ClientIP { get; set; }

        /// <summary>
        /// 请求时间
        /// </summary>
        public DateTime requesttime { get; set; }

    }
}
