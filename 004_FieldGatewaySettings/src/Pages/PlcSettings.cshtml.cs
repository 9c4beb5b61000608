/*
 * Serves the PLC connection settings grid to administrators. JSON handlers give the browser the
 * choice lists for device, communication type and frame, picked by the MC or FINS protocol string.
 * DisplayMessages checks every stored PLC setting against those same lists, so each list is both
 * the set of grid options and the set of allowed values, and editing one string changes what is
 * offered and what passes. Validation runs from the SettingsModel handlers after a load or change.
 * Each problem is reported through AddDangerMessage and tagged with the setting's Identifier.
 */
using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;


namespace FieldGatewaySettings.Pages
{
    /// <summary>
    /// Only users in the Administrator role reach any handler of this page, the JSON choice
    /// handlers included.
    /// </summary>
    [Authorize(Roles = "Administrator")]
    public class PlcSettingsModel : SettingsModel<PlcSettingsModel, PlcSetting>
    {

        /// <summary>
        /// Device labels offered for the MC protocol, and the allowed values of Device when
        /// Protocol is the MC string. List.Contains uses exact, case-sensitive string equality, so
        /// a stored value must match a label character for character, bracketed code included.
        /// </summary>
        private readonly List<string> mcDevices = new List<string>() { "[X]入力リレー", "[Y]出力リレー", "[M]内部リレー", "[SM]特殊リレー", "[L]ラッチリレー", "[F]アナンシェータ",
                                                                       "[V]エッジリレー", "[B]リンクリレー", "[SB]特殊リレー", "[S]ステップリレー", "[TS]タイマ接点",
                                                                        "[TC]タイマコイル", "[SS]積算タイマ接点", "[SC]積算タイマコイル", "[CS]カウンタ接点",
                                                                        "[CC]カウンタコイル", "[TN]タイマ現在値", "[SN]積算タイマ現在値", "[CN]カウンタ現在値",
                                                                        "[D]データレジスタ", "[SD]特殊レジスタ", "[W]リンクレジスタ", "[SW]特殊レジスタ",
                                                                        "[Z]インデックスレジスタ", "[R]ファイルレジスタ(現ブロック)", "[ZR]ファイルレジスタ(連番16進)", "[ZZR]ファイルレジスタ(連番10進)" };

        /// <summary>
        /// Read types offered for both protocols. DisplayMessages also branches on the exact
        /// "[BIT]ビット" and "[ASCII]アスキー" literals to pick the read size rule, so renaming either
        /// entry means changing those literals too.
        /// </summary>
        private readonly List<string> types = new List<string>() { "[BIT]ビット", "[UBCD]BCD符号なし", "[BCD]BCD符号あり", "[UINT]整数符号なし",
                                                                    "[INT]整数符号あり","[FLOAT]単精度浮動小数", "[DOUBLE]倍精度浮動小数", "[ASCII]アスキー"};

        /// <summary>
        /// Device labels for the FINS protocol. Each entry has a row with the same DeviceType in
        /// finsBitCheckTable, which is how the address check below finds its limits.
        /// </summary>
        private readonly List<string> finsDevices = new List<string>() { "[IO]入出力リレー", "[WR]内部補助リレー", "[HR]保持リレー", "[AR]補助記憶リレー", "[TS]タイマアップフラグ",
                                                                         "[CS]カウンタアップフラグ", "[TN]タイマ現在値", "[CN]カウンタ現在値", "[DM]データメモリ",
                                                                         "[EM]拡張メモリ(カレント)", "[EB]拡張メモリ(バンク指定)", "[TKB]タスクフラグ(ビット)",
                                                                         "[TKS]タスクフラグ(ステータス)", "[IR]インデックスレジスタ", "[DR]データレジスタ"};

        /// <summary>
        /// Allowed ByteOrder values; this page only checks membership and does not interpret the
        /// labels further.
        /// </summary>
        private readonly List<string> byteOrders = new List<string>() { "BigEndian(abcd->abcd)", "LittleEndian(abcd->dcba)", "MiddleEndian-1(abcd->cdab)", "MiddleEndian-2(abcd->badc)" };

        /// <summary>
        /// The two accepted protocol names. The handlers and DisplayMessages compare Protocol
        /// against these same strings written as literals, so a change here has to be repeated
        /// there.
        /// </summary>
        private readonly List<string> protocols = new List<string>() { "MCプロトコル", "FINSプロトコル" };
        /// <summary>
        /// Returned as choices whatever the protocol, and CommunicationType must match one entry
        /// exactly.
        /// </summary>
        private readonly List<string> commTypes = new List<string>() { "UDP/IP", "TCP/IP" };

        /// <summary>
        /// Frame choices, and the allowed Frame values, under the MC protocol.
        /// </summary>
        private readonly List<string> mcFrames = new List<string>() { "1Eフレーム", "3Eフレーム" };
        /// <summary>
        /// Holds a single entry, so a FINS setting passes the frame check only when Frame equals
        /// that entry exactly.
        /// </summary>
        private readonly List<string> finsFrames = new List<string>() { "" };

        /// <summary>
        /// Address limits per FINS device, looked up by DeviceType when a FINS setting uses the BIT
        /// read type. Digits caps the length of ReadAddress. For rows with IsBitDevice, the
        /// zero-padded address splits into a word part (all but the last two characters), checked
        /// against Minimum..Maximum, and a two-character bit number. For the other rows, the whole
        /// address is parsed in BaseNumber and checked against the range.
        /// </summary>
        private readonly List<FinsSettingRangeInfo> finsBitCheckTable = new List<FinsSettingRangeInfo>() {
            new FinsSettingRangeInfo() { DeviceType = "[IO]入出力リレー",BaseNumber=10 ,IsBitDevice=true,Minimum = 0,Maximum = 9999,Digits=6},
            new FinsSettingRangeInfo() { DeviceType = "[WR]内部補助リレー", BaseNumber=10 ,IsBitDevice=true,Minimum = 0 ,Maximum = 999,Digits=5},
            new FinsSettingRangeInfo() { DeviceType = "[HR]保持リレー",BaseNumber=10 , IsBitDevice=true, Minimum = 0,Maximum = 999,Digits=5 },
            new FinsSettingRangeInfo() { DeviceType = "[AR]補助記憶リレー", BaseNumber=10 ,IsBitDevice=true,Minimum = 0 , Maximum = 999 ,Digits=5},
            new FinsSettingRangeInfo() { DeviceType = "[TS]タイマアップフラグ",BaseNumber=10 ,IsBitDevice=false,Minimum = 0,Maximum=9999 ,Digits=4},
            new FinsSettingRangeInfo() { DeviceType = "[CS]カウンタアップフラグ",BaseNumber=10 ,IsBitDevice=false,Minimum =0,Maximum =9999 ,Digits=4},
            new FinsSettingRangeInfo() { DeviceType = "[TN]タイマ現在値",BaseNumber=10 ,IsBitDevice=false,Minimum =0,Maximum =9999 ,Digits=4},
            new FinsSettingRangeInfo() { DeviceType = "[CN]カウンタ現在値" ,BaseNumber=10 ,IsBitDevice=false,Minimum=0,Maximum=9999 ,Digits=4},
            new FinsSettingRangeInfo() { DeviceType = "[DM]データメモリ",BaseNumber=10 ,IsBitDevice=false,Minimum=0,Maximum =99999,Digits=5},
            new FinsSettingRangeInfo() { DeviceType = "[EM]拡張メモリ(カレント)",BaseNumber=10 ,IsBitDevice=false,Minimum=0, Maximum=99999,Digits=5},
            new FinsSettingRangeInfo() { DeviceType = "[EB]拡張メモリ(バンク指定)",BaseNumber=16 ,IsBitDevice=false,Minimum=0,Maximum=16357785,Digits=6},
            new FinsSettingRangeInfo() { DeviceType = "[TKB]タスクフラグ(ビット)",BaseNumber=10 ,IsBitDevice=false,Minimum=0 ,Maximum=9999,Digits=4},
            new FinsSettingRangeInfo() { DeviceType = "[TKS]タスクフラグ(ステータス)",BaseNumber=10 ,IsBitDevice=false,Minimum=0,Maximum=9999,Digits=4},
            new FinsSettingRangeInfo() { DeviceType = "[IR]インデックスレジスタ",BaseNumber=10 ,IsBitDevice=false,Minimum=0 ,Maximum=99,Digits=2},
            new FinsSettingRangeInfo() { DeviceType = "[DR]データレジスタ" ,BaseNumber=10 ,IsBitDevice=false,Minimum=0 ,Maximum=99,Digits=2}
        };



        /// <summary>
        /// Hands the dependencies to SettingsModel, which builds the grid helper and exposes the
        /// DbContext the handlers below query.
        /// </summary>
        public PlcSettingsModel(
            Microsoft.Extensions.Logging.ILogger<PlcSettingsModel> logger,
            ApplicationDbContext dbContext,
            Microsoft.Extensions.Options.IOptions<AppConfiguration> options) : base(logger, dbContext, options) { }

        /// <summary>
        /// デバイス選択肢を返す
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public JsonResult OnGetDeviceClicked(int id)
        {
            // FirstOrDefault yields null when no row has this id. The null-forgiving operator
            // below only silences the compiler, so an unknown id ends in a NullReferenceException.
            var setting = DbContext.PlcSettings.FirstOrDefault(s => s.Id == id);
            // Only the exact MC string selects the MC list; any other value, including an empty or
            // unknown protocol, gets the FINS devices.
            if (setting!.Protocol == "MCプロトコル")
            {
                return new JsonResult(mcDevices);
            }
            else
            {
                return new JsonResult(finsDevices);
            }
        }

        /// <summary>
        /// 通信方式を返す
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public JsonResult OnGetCommTypeClicked(int id)
        {
            // Every row gets the same list; id is not consulted.
            return new JsonResult(commTypes);
        }

        /// <summary>
        /// フレーム選択肢を返す
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public JsonResult OnGetFrameClicked(int id)
        {
            // Same lookup, with the same behaviour for an unknown id, as OnGetDeviceClicked.
            var setting = DbContext.PlcSettings.FirstOrDefault(s => s.Id == id);
            // Any protocol other than the MC string gets the single-entry FINS frame list.
            if (setting!.Protocol == "MCプロトコル")
            {
                return new JsonResult(mcFrames);
            }
            else
            {
                return new JsonResult(finsFrames);
            }
        }

        /// <summary>
        /// 動作プロトコル変更時に変更後のデバイス選択肢を返す
        /// </summary>
        /// <param name="id"></param>
        /// <param name="field"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        public JsonResult OnGetProtocolChanged(int id, string field, string newValue)
        {
            //MC変更
            if (newValue == "MCプロトコル")
            {
                var setting = DbContext.PlcSettings.FirstOrDefault(s => s.Id == id);
                // The list is picked from newValue rather than from the row's stored Protocol, so
                // the reply matches the protocol just selected.
                return new JsonResult(mcDevices);
            }
            //FINS変更
            else
            {
                var setting = DbContext.PlcSettings.FirstOrDefault(s => s.Id == id);
                // Any newValue other than the MC string yields the FINS devices, not only the FINS
                // string itself.
                return new JsonResult(finsDevices);
            }
        }

        /// <summary>
        /// 読込用のメソッドの後段処理で呼び出し、警告等を出力する
        /// </summary>
        protected override bool DisplayMessages()
        {
            // Set by any failing check. The loop never stops at the first bad row, so messages for
            // every failing setting are collected in one pass.
            bool hasError = false;

            //全設定をチェック
            IEnumerable<PlcSetting> plcSettings = DbContext.PlcSettings.AsEnumerable<PlcSetting>();
            // Rows are read from the database as they stand. Each is checked on its own, and every
            // message carries its Identifier.
            foreach (var target in plcSettings)
            {
                //値は空ならNG
                if (String.IsNullOrEmpty(target.IpAddress))
                {
                    // The else-if chain reports only the first empty field of a row, in this
                    // order: IP address, address, device, read type, byte order, protocol. The
                    // detailed checks in the final else run only once all six are filled.
                    AddDangerMessage("IPアドレスを空にすることはできません。識別子：" + target.Identifier.ToString());
                    hasError = true;
                }
                else if (String.IsNullOrEmpty(target.ReadAddress))
                {
                    AddDangerMessage("アドレスを空にすることはできません。識別子：" + target.Identifier.ToString());
                    hasError = true;
                }
                else if (String.IsNullOrEmpty(target.Device))
                {
                    AddDangerMessage("デバイス種別を空にすることはできません。識別子：" + target.Identifier.ToString());
                    hasError = true;
                }
                else if (String.IsNullOrEmpty(target.Type))
                {
                    AddDangerMessage("読込種別を空にすることはできません。識別子：" + target.Identifier.ToString());
                    hasError = true;
                }
                else if (String.IsNullOrEmpty(target.ByteOrder))
                {
                    AddDangerMessage("バイトオーダーを空にすることはできません。識別子：" + target.Identifier.ToString());
                    hasError = true;
                }
                else if (String.IsNullOrEmpty(target.Protocol))
                {
                    AddDangerMessage("動作プロトコルを空にすることはできません。識別子：" + target.Identifier.ToString());
                    hasError = true;
                }
                else
                {
                    try
                    {
                        // IPAddress.TryParse returns false rather than throwing. It accepts IPv6
                        // forms and shortened IPv4 such as "10.1", as well as dotted quads.
                        bool result = IPAddress.TryParse(target.IpAddress.ToString(), out var _);
                        if (!result)
                        {
                            AddDangerMessage("IPアドレスが解釈できません。値を見直してください。識別子：" + target.Identifier.ToString());
                            hasError = true;
                        }
                    }
                    catch (FormatException)
                    {
                        AddDangerMessage("IPアドレスが解釈できません。値を見直してください。識別子：" + target.Identifier.ToString());
                        hasError = true;
                    }

                    //値は制限があるなら判定
                    if (target.Port < 0 || target.Port > 65535)
                    {
                        // Both ends, 0 and 65535, are accepted.
                        AddDangerMessage("ポート番号は0～65535の間で設定する必要があります。識別子：" + target.Identifier.ToString());
                        hasError = true;
                    }

                    //前段で実は検査してるが念には念を
                    if (!protocols.Contains(target.Protocol))
                    {
                        // Protocol is non-empty here, so this fires only for a value outside
                        // protocols. Such a value is also reported by the device and frame checks
                        // below, giving three messages for one bad protocol.
                        AddDangerMessage("動作プロトコルの設定値が意図していない値になっています。設定値を確認してください。識別子：" + target.Identifier.ToString());
                        hasError = true;
                    }

                    //前段で実は検査してるが念には念を
                    if (!commTypes.Contains(target.CommunicationType))
                    {
                        // CommunicationType is not in the emptiness chain above, so a null or
                        // empty value is reported here when Contains finds no match.
                        AddDangerMessage("通信方式の設定値が意図していない値になっています。設定値を確認してください。識別子：" + target.Identifier.ToString());
                        hasError = true;
                    }

                    // ReadAddress passes if it parses as a hexadecimal or a decimal int: "1A"
                    // passes through the hex style, "-5" through the integer style, and a value
                    // too large for int fails both. Only the format is checked here; length and
                    // range are checked further down, and only for FINS bit reads.
                    try
                    {
                        //アドレスは10進数or16進数表記
                        bool result1 = int.TryParse(target.ReadAddress, NumberStyles.HexNumber, null, out _);
                        bool result2 = int.TryParse(target.ReadAddress, NumberStyles.Integer, null, out _);
                        if (!result1 && !result2)
                        {
                            AddDangerMessage("アドレスは10進数表記または16進数表記で入力してください。識別子：" + target.Identifier.ToString());
                            hasError = true;
                        }
                    }
                    catch (FormatException)
                    {
                        AddDangerMessage("アドレスは10進数表記または16進数表記で入力してください。識別子：" + target.Identifier.ToString());
                        hasError = true;
                    }

                    //値は制限があるなら判定
                    if (target.Protocol == "MCプロトコル")
                    {
                        // Device must belong to the list of the row's own protocol, so a device
                        // valid under MC is refused under FINS, and the reverse.
                        if (!mcDevices.Contains(target.Device))
                        {
                            AddDangerMessage("デバイス種別が存在しません。設定値を確認してください。識別子：" + target.Identifier.ToString());
                            hasError = true;
                        }
                    }
                    else if (target.Protocol == "FINSプロトコル")
                    {
                        if (!finsDevices.Contains(target.Device))
                        {
                            AddDangerMessage("デバイス種別が存在しません。設定値を確認してください。識別子：" + target.Identifier.ToString());
                            hasError = true;
                        }
                    }
                    else
                    {
                        AddDangerMessage("動作プロトコルの設定値が意図していない値になっています。設定値を確認してください。識別子：" + target.Identifier.ToString());
                        hasError = true;
                    }

                    //値は制限があるなら判定
                    if (target.Protocol == "MCプロトコル")
                    {
                        // Frame, like CommunicationType, is absent from the emptiness chain, so a
                        // null Frame fails Contains under either protocol.
                        if (!mcFrames.Contains(target.Frame))
                        {
                            AddDangerMessage("対応フレームが存在しません。設定値を確認してください。識別子：" + target.Identifier.ToString());
                            hasError = true;
                        }
                    }
                    else if (target.Protocol == "FINSプロトコル")
                    {
                        if (!finsFrames.Contains(target.Frame))
                        {
                            AddDangerMessage("対応フレームが存在しません。設定値を確認してください。識別子：" + target.Identifier.ToString());
                            hasError = true;
                        }
                    }
                    else
                    {
                        AddDangerMessage("フレームの設定値が意図していない値になっています。設定値を確認してください。識別子：" + target.Identifier.ToString());
                        hasError = true;
                    }


                    // Type is non-empty here, so this tests exact membership in types only.
                    if (!types.Contains(target.Type))
                    {
                        AddDangerMessage("読込種別が存在しません。設定値を確認してください。識別子：" + target.Identifier.ToString());
                        hasError = true;
                    }

                    //前段で実は検査してるが念には念を
                    if (!types.Contains(target.Type))
                    {
                        AddDangerMessage("読込種別の設定が意図していない値になっています。設定値を確認してください。識別子：" + target.Identifier.ToString());
                        hasError = true;
                    }

                    //前段で実は検査してるが念には念を
                    if (!byteOrders.Contains(target.ByteOrder))
                    {
                        // ByteOrder must match one of the four labels exactly.
                        AddDangerMessage("バイトオーダーの設定値が意図していない値になっています。設定値を確認してください。識別子：" + target.Identifier.ToString());
                        hasError = true;
                    }

                    //読込種別ごとに読込サイズを判定
                    if ((target.Protocol == "MCプロトコル") || (target.Protocol == "FINSプロトコル"))
                    {
                        // The condition above covers both accepted protocols, and the size rule
                        // depends on Type: BIT needs exactly 1, ASCII needs 1 or more, and every
                        // other type needs 2, 4 or 8. A type outside the list also falls into that
                        // last rule. For example, "[FLOAT]単精度浮動小数" with Size 3 is reported, while
                        // Size 4 passes.
                        if ((target.Type.Equals("[BIT]ビット")))
                        {
                            if (target.Size != 1)
                            {
                                AddDangerMessage(target.Protocol + "で" + target.Type + "指定の場合、読込サイズは1である必要があります。識別子：" + target.Identifier.ToString());
                                hasError = true;
                            }
                        }
                        else if (target.Type.Equals("[ASCII]アスキー"))
                        {
                            if (target.Size < 1)
                            {
                                AddDangerMessage(target.Protocol + "で" + target.Type + "指定の場合、読込サイズは1以上である必要があります。識別子：" + target.Identifier.ToString());
                                hasError = true;
                            }
                        }
                        else
                        {
                            if (target.Size != 2 && target.Size != 4 && target.Size != 8)
                            {
                                AddDangerMessage(target.Protocol + "で" + target.Type + "指定の場合、読込サイズは2,4,8のいずれかである必要があります。識別子：" + target.Identifier.ToString());
                                hasError = true;
                            }
                        }
                    }

                    //FINS用にビット指定のときにはアドレスの範囲をチェック
                    if (target.Protocol == "FINSプロトコル" && target.Type == "[BIT]ビット")
                    {
                        // Runs only for FINS settings with the BIT type. A Device with no row in
                        // the table, already reported above, skips the address check entirely.
                        FinsSettingRangeInfo? info = finsBitCheckTable.FirstOrDefault(t => t.DeviceType == target.Device);
                        if (info != null)
                        {
                            var increaseDigit = target.ReadAddress;
                            // Length counts every character, leading zeros included. For "[IO]"
                            // (Digits 6), "1234567" is reported as too long.
                            if (increaseDigit.Length > info.Digits)
                            {
                                AddDangerMessage(target.Device + "のアドレスは、" + info.Digits.ToString() + "桁以内で表記してください。識別子：" + target.Identifier.ToString());
                                hasError = true;
                            }
                            else
                            {
                                // Shorter addresses are padded with leading zeros to Digits so the
                                // fixed split below works: for "[WR]" (Digits 5), "1203" becomes
                                // "01203".
                                increaseDigit = increaseDigit.PadLeft(info.Digits, '0');

                                if (info.IsBitDevice)
                                {
                                    // The first Digits-2 characters form the word address and the
                                    // last two the bit number. "01203" gives word 12 and bit 3,
                                    // both in range; "12316" gives word 123 and bit 16, which
                                    // fails the bit check. A letter such as "A" makes TryParse
                                    // fail and is reported as out of range.
                                    if (!int.TryParse(increaseDigit.Substring(0, info.Digits - 2), out int pp))
                                    {
                                        AddDangerMessage("対象デバイスのアドレス範囲は" + info.Minimum.ToString() + "～" + info.Maximum.ToString() + "以内です。識別子：" + target.Identifier.ToString());
                                        hasError = true;
                                    }
                                    else
                                    {
                                        // For example, "[IO]" allows a word part from 0 up to
                                        // 9999.
                                        if ((pp > info.Maximum) || (pp < info.Minimum))
                                        {
                                            AddDangerMessage("対象デバイスのアドレス範囲は" + info.Minimum.ToString() + "～" + info.Maximum.ToString() + "以内です。識別子：" + target.Identifier.ToString());
                                            hasError = true;
                                        }
                                        else
                                        {
                                            // Reached only when the word part is valid, so one
                                            // setting gets at most one of the range or bit
                                            // messages.
                                            if (!int.TryParse(increaseDigit.Substring(increaseDigit.Length - 2), out int ou))
                                            {
                                                AddDangerMessage("ビット指定値は0～15以内です。識別子：" + target.Identifier.ToString());
                                                hasError = true;
                                            }
                                            else
                                            {
                                                // Two decimal characters can hold up to 99, so
                                                // anything above 15 is refused here.
                                                if ((ou > 15) || (ou < 0))
                                                {
                                                    AddDangerMessage("ビット指定値は0～15以内です。識別子：" + target.Identifier.ToString());
                                                    hasError = true;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Table rows without IsBitDevice reach here when a FINS
                                    // setting uses the BIT type with them. The whole padded
                                    // address is then read as one number in the row's BaseNumber.
                                    int number = 0;

                                    //write時には16進数で12bitのアドレス(DM0000）など文字列にして、WORDで１つなので、その書き込みなら0-16357785までの数字になる
                                    if (info.BaseNumber == 16)
                                    {
                                        try
                                        {
                                            // Only "[EB]" has BaseNumber 16. "00FFFF" gives 65535,
                                            // inside its range, while "FFFFFF" gives 16777215 and
                                            // fails the range check below.
                                            number = Convert.ToInt32(increaseDigit, 16);
                                        }
                                        catch
                                        {
                                            AddDangerMessage(target.Device + "のアドレスは、" + info.Digits.ToString() + "桁以内で表記してください。識別子：" + target.Identifier.ToString());
                                            hasError = true;
                                            // Moves straight to the next setting, skipping the
                                            // range check; nothing else in this iteration would
                                            // follow it.
                                            continue;
                                        }
                                    }
                                    if (info.BaseNumber == 10)
                                    {
                                        // Default integer style, so a hexadecimal letter in a
                                        // decimal address fails here: "[DM]" with "1A" is
                                        // reported.
                                        if (!int.TryParse(increaseDigit, out number))
                                        {
                                            AddDangerMessage(target.Device + "のアドレスは、" + info.Digits.ToString() + "桁以内で表記してください。識別子：" + target.Identifier.ToString());
                                            hasError = true;
                                            continue;
                                        }
                                    }

                                    // Both bases end here. "[DM]" with "99999" passes, while
                                    // "[TS]" with "-999" fits its four characters but falls below
                                    // Minimum 0.
                                    if ((number > info.Maximum) || (number < info.Minimum))
                                    {
                                        AddDangerMessage("対象デバイスのアドレスは" + info.Minimum.ToString() + "～" + info.Maximum.ToString() + "以内で指定してください。識別子：" + target.Identifier.ToString());
                                        hasError = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // True when any setting raised a danger message.
            return hasError;
        }
    }
}
