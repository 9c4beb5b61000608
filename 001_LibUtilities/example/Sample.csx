// A small user script: CSScript compiles it once and calls Script.Init, then Script.Read.
public static class Script
{
    static int reads;

    public static void Init()
    {
        ScriptGlobals.Logger.Info("Init");
    }

    public static object Read(List<Input> inputs, ref List<Output> outputs)
    {
        foreach (var input in inputs)
        {
            outputs.Add(new Output { Value = input.BrowsePath + " x2 = " + (Convert.ToInt32(input.Value) * 2), Timestamp = DateTime.Now });
        }
        return ++reads;
    }
}
