using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Pages
{
    /// <summary>
    /// FINS設定表示・設定画面の設定可能範囲情報を表すクラスです。
    /// </summary>
    internal class FinsSettingRangeInfo
    {
        /// <summary>
        /// プロパティ機器種別
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        /// ビットアクセスできるか
        /// </summary>
        public bool IsBitDevice { get; set; }

        /// <summary>
        /// プロパティベース指定アドレス
        /// </summary>
        public int BaseNumber { get; set; }

        /// <summary>
        /// プロパティ最小値
        /// </summary>
        public int Minimum { get; set; }

        /// <summary>
        /// プロパティ最大値
        /// </summary>
        public int Maximum { get; set; }

        /// <summary>
        /// プロパティ有効桁数
        /// </summary>
        public int Digits { get; set; }
    }
}
