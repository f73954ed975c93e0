/*
 * Shared helpers that stop or resume game time, format seconds as h:mm:ss, and scale positions
 * laid out on 1280x720 to the current screen.
 */
using UnityEngine;

//いろんな所で使う小物
public static class helper {

	//時間を止める
	public static void Pause(){
		Time.timeScale = 0;
	}

	//時間を戻す
	public static void Play(){
		Time.timeScale = 1;
	}

	//秒をプレイ時間の表示(h:mm:ss)に
	public static string SecToPlayTime(float sec){
		int s = (int)sec;
		// For example, 3725 seconds gives 1:02:05.
		return (s/3600).ToString()+":"+(s%3600/60).ToString("00")+":"+(s%60).ToString("00");
	}

	//1280x720で決めた位置を今の画面に合わせる
	public static int GetRightPosX(int x){
		return (int)(x*Screen.width/1280f);
	}

	public static int GetRightPosY(int y){
		return (int)(y*Screen.height/720f);
	}
}
