namespace FieldGatewaySettings;

/// <summary>
/// ホスト環境の拡張メソッド
/// </summary>
public static class HostEnvironmentExtensions
{
    /// <summary>
    /// コンテンツルートからの相対パスを絶対パスに変換します。絶対パスはそのまま返します。
    /// </summary>
    public static string MapContentRootPath(this IHostEnvironment env, string path)
    {
        return Path.GetFullPath(Path.Combine(env.ContentRootPath, path));
    }
}
