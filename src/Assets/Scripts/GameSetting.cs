//設定の値 savedataで保存と読み込み
public class GameSetting {
	public float sensi;//視点感度
	public bool lockondisable;//ロックオンしない
	public bool lefthand;//左手モード
	public int quality;//画質

	public static bool temleft;//いまの左手モード
}
