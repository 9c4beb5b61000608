using System.Collections.Generic;

namespace LibUtilities
{
    /// <summary>
    /// ロガー
    /// </summary>
    public interface IScriptLogger
    {
        /// <summary>
        /// デバッグ
        /// </summary>
        /// <param name="format">フォーマット</param>
        /// <param name="args">変数引数</param>
        void Debug(string format, params object[] args);

        /// <summary>
        /// 情報
        /// </summary>
        /// <param name="format">フォーマット</param>
        /// <param name="args">変数引数</param>
        void Info(string format, params object[] args);

        /// <summary>
        /// 警告
        /// </summary>
        /// <param name="format">フォーマット</param>
        /// <param name="args">変数引数</param>
        void Warning(string format, params object[] args);

        /// <summary>
        /// エラー
        /// </summary>
        /// <param name="format">フォーマット</param>
        /// <param name="args">変数引数</param>
        void Error(string format, params object[] args);
    }

    /// <summary>
    /// データ授受
    /// </summary>
    public interface IScriptDataManager
    {
        /// <summary>
        /// Both methods take parallel lists, where index i of browsePath pairs with index i of
        /// dataValue. The int result is passed through to the script.
        /// </summary>
        int GetValues(List<string> browsePath, List<object> dataValue);

        int SetValues(List<string> browsePath, List<object> dataValue);
    }
}
