using System.Net;
using Newtonsoft.Json.Linq;

namespace FieldGatewaySettings.Tests;

public class ConvertSettingsTests : IDisposable
{
    private readonly SettingsConsole console = new SettingsConsole();
    private readonly HttpClient client;

    public ConvertSettingsTests()
    {
        console.Start();
        client = console.Browser();
    }

    public void Dispose()
    {
        console.Dispose();
    }

    private async Task<JArray> Call(string handler)
    {
        return JArray.Parse(await client.GetStringAsync("/ConvertSettings?handler=" + handler));
    }

    private async Task<string> Messages(string prefix)
    {
        return WebUtility.HtmlDecode(await client.GetStringAsync("/ConvertSettings?handler=MessagePartial&prefix=" + prefix));
    }

    [Fact]
    public async Task AnIdentifierTakenByAPresetOrAnyConversionRowIsRefused()
    {
        Assert.Contains("id=\"Arithmetic\"", await client.GetStringAsync("/ConvertSettings"));
        foreach (var table in new[] { "Preset", "ValueConvert", "MoveDecimalPoint", "Bitwise", "Arithmetic" })
        {
            Assert.Contains("<div class=\"help\">", await client.GetStringAsync($"/ConvertSettings?handler={table}MessagePartial"));
        }
        var preset = (int)(await Call("Create"))[0]["id"]!;
        var valueConvert = (int)(await Call("CreateValueConvert"))[0]["id"]!;
        var decimalPoint = (int)(await Call("CreateMoveDecimalPoint"))[0]["id"]!;
        var bitwise = (int)(await Call("CreateBitwise"))[0]["id"]!;
        var arithmetic = (int)(await Call("CreateArithmetic"))[0]["id"]!;
        Assert.Contains("識別子：1000", await Messages("ValueConvert"));

        await Call($"UpdateMoveDecimalPoint&id={decimalPoint}&field=identifier&newValue=1000");
        await Call($"UpdateMoveDecimalPoint&id={decimalPoint}&field=identifier&newValue=x");
        await Call($"Update&id={preset}&field=identifier&newValue=1000");
        await Call($"UpdateBitwise&id={bitwise}&field=identifier&newValue=1");
        await Call($"UpdateBitwise&id={bitwise}&field=identifier&newValue=7");
        await Call($"UpdateArithmetic&id={arithmetic}&field=identifier&newValue=7");
        await Call($"UpdateValueConvert&id={valueConvert}&field=identifier&newValue=7");

        Assert.Equal(1, console.Query(db => db.MoveDecimalPointSettings.Single().Identifier));
        Assert.Equal(1, console.Query(db => db.ConvertSettings.Single().Identifier));
        Assert.Equal(7, console.Query(db => db.BitwiseSettings.Single().Identifier));
        Assert.Equal(1, console.Query(db => db.ArithmeticSettings.Single().Identifier));
        Assert.Equal(1000, console.Query(db => db.ValueConvertSettings.Single().Identifier));
    }

    [Fact]
    public async Task PresetsWhoseFiltersMixArithmeticModesAreRefusedAndReported()
    {
        var modes = SettingsConsole.File("ArithmeticCsv", "arithmetic.csv", "識別子,計算モード\n1,Accumulate\n2,\n");
        var imported = await SettingsConsole.PostForm(client, "/ConvertSettings", "/ConvertSettings?handler=ImportCsvArithmetic", modes);
        Assert.Equal(HttpStatusCode.Redirect, imported.StatusCode);
        Assert.Contains("正常にインポートされました。", await Messages("Arithmetic"));
        var preset = (int)(await Call("Create"))[0]["id"]!;

        await Call($"Update&id={preset}&field=filters&newValue=1：2");
        Assert.Equal("1：2", console.Query(db => db.ConvertSettings.Single().Filters));

        var recompute = console.Query(db => db.ArithmeticSettings.Single(a => a.Identifier == 2).Id);
        await Call($"UpdateArithmetic&id={recompute}&field=mode&newValue=Recompute");
        await Call("Data");
        Assert.Contains("プリセット識別子:1 - 四則演算の計算モードが混在しています。Modes:Accumulate,Recompute", await Messages("Preset"));

        await Call($"Update&id={preset}&field=filters&newValue=2:1");
        Assert.Equal("1：2", console.Query(db => db.ConvertSettings.Single().Filters));
        Assert.Contains("四則演算の計算モードが混在しています。", await Messages("Preset"));
        await Call($"Update&id={preset}&field=filters&newValue=2:x");
        Assert.Equal("2:x", console.Query(db => db.ConvertSettings.Single().Filters));
    }
}
