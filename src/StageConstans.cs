 /// <summary>
 /// Names eight background scenes, each text stored twice. L_BG_n and BGn hold the same string for
 /// every n from 1 to 8, so either constant gives the same value.
 /// </summary>
 public static class StageConstans
{
    public const string L_BG_1 = "広間南";
    public const string L_BG_2 = "中庭南";
    public const string L_BG_3 = "廊下南";
    public const string L_BG_4 = "風呂場";
    public const string L_BG_5 = "廊下西";
    public const string L_BG_6 = "中庭西";
    public const string L_BG_7 = "広間西";
    public const string L_BG_8 = "玄関";
    public const string BG1 = "広間南";
    public const string BG2 = "中庭南";
    public const string BG3 = "廊下南";
    public const string BG4 = "風呂場";
    public const string BG5 = "廊下西";
    public const string BG6 = "中庭西";
    public const string BG7 = "広間西";
    public const string BG8 = "玄関";
    
}
