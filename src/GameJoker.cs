/*
 * Starts a joke sequence on one fixed calendar day, or if the M key is down at any of five
 * one-second checks. It then waits for the start sensor object to go, waits five more seconds, and
 * spawns the meteor generator.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameJoker : MonoBehaviour {

	// ゲーム崩壊させるにゃん
	public GameObject itsMeteorGenerator;
	
	public IEnumerator Start () {
		// 現在日
		DateTime theDate;
		theDate = System.DateTime.Now;
		// エイプリルフールの人テストフラグ
		bool theTestFlag;
		theTestFlag = theDate.Month == 4 && theDate.Day == 1;
		// エイプリルフール
		if(theTestFlag){
			// テストする
			yield return new WaitForSeconds(5);
		}
		else{
			// キー専用
			for(int theIndex = 0; theIndex < 5; ++theIndex){
				yield return new WaitForSeconds(1);
				// Mキーを押し続けていたらテストする
				if(Input.GetKey("m"))theTestFlag = true;
			}
		}
		// テストする場合
		if(theTestFlag){
			// スタートセンサーが消えるまで待つ
			GameObject theStartSensor = GameObject.Find("StartSensorPrefab(Clone)");
			// The object is looked up once, and the loop ends when it is destroyed.
			while(theStartSensor){
				yield return new WaitForSeconds(1);
			}
			// 隕石を生成する
			yield return new WaitForSeconds(5);
			Instantiate(itsMeteorGenerator);
		}
	}
}
