/*
 * Drives the stage: finds two to four balls, pushes all of them with the same clamped input force,
 * and sphere-casts under each ball to check colour goal areas, timed hazard blocks and conveyors.
 * A ball in its own goal scores and is frozen there. A wrong goal, a fall below y -5, an active
 * hazard or holding Q for 2 s costs points and sets the static missflag. Once every ball is in its
 * goal, stageclearflag becomes 1 and the bonus step passes to addscore_controller; score is shared
 * with the score displays.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class player_controller : MonoBehaviour
{
	readonly float BallSpeed = 6f;//転がる速さ
	GameObject[] gos_ball;//使用するボールを格納
	GameObject go_miss1;
	GameObject go_miss2;
	GameObject go_finish;
	bool[] ball_flag;//ボールを有効か無効かで判定するフラグを格納
	Vector3 AddMove;
	public static int missflag;//ミスフラグ
	public int missflag2;//各ボールのミスフラグ
	public static int stageclearflag;//ゲーム進行フラグ
	public static int score;
	float MissTouchCount;//qボタン長押しカウント
	/// <summary>
	/// Copy of the ball count, used to size the held-Q penalty.
	/// </summary>
	static int Stage_Ballnum;
	
	public AudioClip ac_hole;
	public AudioClip ac_clear;

	AudioSource as_player;

	void Start ()
	{
		//各ボールをシーンから探す
		GameObject[] gos_Balls;
		gos_Balls = GameObject.FindGameObjectsWithTag ("Player");//配列に代入
		gos_ball = new GameObject[gos_Balls.Length];//配列の長さをボールの数に拡張する
		// Slots are filled by name in the order red, green, blue, pink, which must match the area
		// indices tested in FixedUpdate; any other ball count leaves the slots null.
		if (gos_Balls.Length == 2) {
			gos_ball [0] = GameObject.Find ("redball");//格納ボールの1個目
			gos_ball [1] = GameObject.Find ("greenball");//格納ボールの2個目
		} else if (gos_Balls.Length == 3) {
			gos_ball [0] = GameObject.Find ("redball");//格納ボールの1個目
			gos_ball [1] = GameObject.Find ("greenball");//格納ボールの2個目
			gos_ball [2] = GameObject.Find ("blueball");//格納ボールの3個目
		} else if (gos_Balls.Length == 4) {
			gos_ball [0] = GameObject.Find ("redball");//格納ボールの1個目
			gos_ball [1] = GameObject.Find ("greenball");//格納ボールの2個目
			gos_ball [2] = GameObject.Find ("blueball");//格納ボールの3個目
			gos_ball [3] = GameObject.Find ("pinkball");//格納ボールの4個目
		}
		Stage_Ballnum = gos_ball.Length;
		ball_flag = new bool[gos_ball.Length];//ボール数分のフラグ欄　初期化済み
		for (int i = 0; i < gos_ball.Length; i++) {
			ball_flag [i] = false;//ボールの数だけボール個別に有効フラグをfalseにする
		}
		missflag = 0;
		missflag2 = 0;
		stageclearflag = 0;
		go_miss1 = GameObject.Find ("Miss_Text");	
		go_miss2 = GameObject.Find ("Tap_Retry");	
		go_finish = GameObject.Find ("Finish_Text");	

		as_player = GetComponent<AudioSource> ();

		AddMove = Vector3.zero;
	}
	
	void Update ()
	{
		// Input, the give-up timer and the clear check run only while no miss has happened and the
		// stage is not cleared.
		if (missflag == 0 && stageclearflag == 0) {
			//Qボタン長押ししてたらカウント
			if (Input.GetKey (KeyCode.Q)) {//Q長押し
				MissTouchCount += Time.deltaTime;
			} else {
				MissTouchCount = 0f;
			}
			//Tボタンまたは左上ボタンを押したらタイトル画面に戻る
			if (Input.GetKeyDown (KeyCode.T)) {
				SceneManager.LoadScene ("titlescreen");
			}
			Vector3 ForceAdd = Vector3.zero;
			ForceAdd.x = Input.GetAxis ("Horizontal");
			ForceAdd.z = Input.GetAxis ("Vertical");
			// Axis values are scaled by 15 and clamped to ±6, so a tilt of 0.4 or more already
			// gives full force, while 0.2 gives 3.
			ForceAdd.x *= BallSpeed * 2.5f;
			ForceAdd.z *= BallSpeed * 2.5f;
			if (ForceAdd.x > BallSpeed) {
				ForceAdd.x = BallSpeed;
			}
			if (ForceAdd.x < -BallSpeed) {
				ForceAdd.x = -BallSpeed;
			}
			if (ForceAdd.z > BallSpeed) {
				ForceAdd.z = BallSpeed;
			}
			if (ForceAdd.z < -BallSpeed) {
				ForceAdd.z = -BallSpeed;
			}
			// Stored here and applied to every ball in FixedUpdate.
			AddMove = ForceAdd;
			//ball_flagの数値の総和がボール数になったらクリアフラグを立てる
			int clearNum = 0;
			for (int i = 0; i < gos_ball.Length; i++) {
				if (ball_flag [i] == true) {
					clearNum++;
				}
			}
			// Setting stageclearflag to 1 hands over to addscore_controller and halts this Update
			// and FixedUpdate.
			if ((clearNum >= gos_ball.Length) && stageclearflag == 0) {
				go_finish.GetComponent<Text>().enabled = true;
				stageclearflag = 1;
				as_player.clip = ac_clear;
				as_player.Play ();
			}
		}
	}
	void FixedUpdate ()
	{
		if (missflag == 0 && stageclearflag == 0) {
			for (int i = 0; i < gos_ball.Length; i++) {
				gos_ball [i].GetComponent<Rigidbody> ().AddForce(AddMove);
			}
			for (int i = 0; i < gos_ball.Length; i++) {
				Vector3 pos;
				pos = gos_ball [i].transform.position;//ボールの座標を取り出す
				//ボールの座標が一定以下なら折り返す
				if (pos.y < -5f) {
					// Only the first fallen ball is handled per step; pinning y at -5 stops it
					// from dropping further.
					Miss (i);
					pos.y = -5f;
					gos_ball [i].transform.position = pos;
					break;
				}
			}
			// Holding Q for 2 s gives up the stage with the same per-ball penalty as a miss,
			// charged once because missflag2 leaves 0.
			if (MissTouchCount >= 2.0 && missflag2 == 0) {//q
				if (Stage_Ballnum == 2) {
					score -= 300;
				} else if (Stage_Ballnum == 3) {
					score -= 600;
				} else if (Stage_Ballnum == 4) {
					score -= 1200;
				}
				go_miss1.GetComponent<Text> ().enabled = true;
				go_miss2.GetComponent<Text> ().enabled = true;
				missflag2 = 1;//タイムアウトきって2.0秒経過した時にしか下に７行が通過しない
			}
			// Runs in the same step as the give-up: it launches and blackens every ball, then
			// missflag halts all further handling.
			if (missflag2 == 1) {
				for (int i = 0; i < gos_ball.Length; i++) {
					gos_ball [i].GetComponent<Rigidbody> ().AddForce (new Vector3 (0f, 600f, 0f));
					gos_ball [i].GetComponent<Renderer> ().material.color = new Color (0f, 0f, 0f);
				}
				missflag2 = 2;//１回目の試行
				missflag = 1;
			}
			for (int i = 0; i < gos_ball.Length; i++) {
				RaycastHit hit;
				// Casts a sphere of radius 0.5 straight down from each ball to find what it rests
				// on.
				if (Physics.SphereCast (gos_ball [i].transform.position, 0.5f, Vector3.down, out hit)) {
					//ボールの位置からレーザーを投げ、brickもしくはbrightが検知されるか確認
					if (hit.collider.name == "redarea") {
						// An area already filled by its own ball is ignored. Otherwise the
						// matching ball scores and any other ball misses, and return skips the
						// remaining balls this step.
						if (!ball_flag [0]) {//ボールが有効な状態でゴールしたら、無効化
							if (i == 0) {
								//ボールの番号が対応するなら、AddScoreを呼び出し、クリアしていなければ、スコアに加算する
								AddScore (i);
								return;
							} else {//無効なボールがゴールしたら、ミス処理をし、折り返す
				
								Miss (i);
								return;
							}
						}
					} else if (hit.collider.name == "greenarea") {
						//以下同じ処理が四つ続きます
						if (!ball_flag [1]) {
							if (i == 1) {
								AddScore (i);
								return;
							} else {
								Miss (i);
								return;
							}
						}
					} else if (hit.collider.name == "bluearea") {
						if (!ball_flag [2]) {
							if (i == 2) {
								AddScore (i);
								return;
							} else {
								Miss (i);
								return;
							}
						}
					} else if (hit.collider.name == "pinkarea") {
						if (!ball_flag [3]) {
							if (i == 3) {
								AddScore (i);
								return;
							} else {
								Miss (i);
								return;
							}
						}
					} else if (hit.collider.name == "countblock") {
						// A ball already in its goal is immune; any other ball misses while
						// this block's CountTex is 5 to 7, the 1.5 s when Count0 shows.
						if (!ball_flag [i]) {
						if (hit.collider.GetComponent<countblock_controller> ().CountTex >= 5 && hit.collider.GetComponent<countblock_controller> ().CountTex <= 7) {
							Miss (i);
							return;
							}
						}
					} else if (hit.collider.name == "belt-conveyor-n") {
						// Each conveyor adds 50 units of force along its direction on every
						// physics step while the ball is above it.
						gos_ball [i].GetComponent<Rigidbody> ().AddForce (new Vector3 (0f, 0f, 50f));
					} else if (hit.collider.name == "belt-conveyor-s") {
						gos_ball [i].GetComponent<Rigidbody> ().AddForce (new Vector3 (0f, 0f, -50f));
					} else if (hit.collider.name == "belt-conveyor-w") {
						gos_ball [i].GetComponent<Rigidbody> ().AddForce (new Vector3 (-50f, 0f, 0f));
					} else if (hit.collider.name == "belt-conveyor-e") {
						gos_ball [i].GetComponent<Rigidbody> ().AddForce (new Vector3 (50f, 0f, 0f));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Launches the ball upward and blackens it, shows the miss texts, and subtracts 300, 600 or
	/// 1200 for 2, 3 or 4 balls. Clamps the score to ±999999 and sets missflag, which freezes play.
	/// </summary>
	void Miss (int ballid)
	{
		gos_ball [ballid].GetComponent<Rigidbody> ().AddForce (Vector3.up * 600);
		gos_ball [ballid].GetComponent<Renderer> ().material.color = new Color (0f, 0f, 0f);
		go_miss1.GetComponent<Text> ().enabled = true;
		go_miss2.GetComponent<Text> ().enabled = true;
		if (gos_ball.Length == 2) {
			score -= 300;
		} else if (gos_ball.Length == 3) {
			score -= 600;
		} else if (gos_ball.Length == 4) {
			score -= 1200;
		}
		if (score < -999999) {
			score = -999999;
		} else if (score > 999999) {
			score = 999999;
		}
		missflag = 1;
	}
	
	/// <summary>
	/// Scores a ball once: the ball_flag guard stops repeats, and a kinematic body with a large
	/// mass stays in the goal. The reward is 200, 400 or 800 for 2, 3 or 4 balls, clamped like
	/// Miss.
	/// </summary>
	void AddScore (int ballid)
	{

		//ボールが有効化を確認し、有効な場合rigidbodyの重力をオフ、物体度をアップ、flagをtrueにする
		if (!ball_flag [ballid]) {
			gos_ball [ballid].GetComponent<Rigidbody> ().AddForce (Vector3.down * 200);
			gos_ball [ballid].GetComponent<Rigidbody> ().mass = 10000.0f;
			gos_ball [ballid].GetComponent<Rigidbody> ().isKinematic = true;
			if (gos_ball.Length == 2) {
				score += 200;
			} else if (gos_ball.Length == 3) {
				score += 400;
			} else if (gos_ball.Length == 4) {
				score += 800;
			}
			if (score < -999999) {
				score = -999999;
			} else if (score > 999999) {
				score = 999999;
			}
			ball_flag [ballid] = true;
			as_player.clip = ac_hole;
			as_player.Play ();
		}

	}
}
