/*
 * Runs one hangman round: it picks a word, builds a spaced display with some letters already
 * revealed according to difficulty, and reveals letters as buttons are pressed, while each wrong
 * guess shows another hangman part until the word is solved or the round is lost. Player
 * preference keys choose the variant: a supplied WORD, a two-player game, an online word whose
 * result is reported, or a timed mode in which solved words add time and load the next word.
 * Stored points change through CurrentUser, while coin animations raise the shown total
 * separately. Update drains a static action queue on the main thread.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System;
using Firebase;
using Firebase.Auth;
using Firebase.RemoteConfig;
using Assets.Scripts;


public class Game : MonoBehaviour {
	//fisiere sunet
	public AudioClip sunet_gresit;
	public AudioClip sunet_aipierdut;
	public AudioClip sunet_corect;
	public AudioClip sunet_ghicit;
	public AudioClip sunet_banut;
	public AudioClip banuti_pierduti;
	public AudioClip sound_awarded_star;
	public AudioClip soundGunShot;
	public AudioClip soundLoadGun;
	public AudioClip soundBulletsFall;
	
	/// <summary>
	/// Full answer with a space after each letter, except the last letter in easy mode; its indices
	/// line up one to one with wordLabel and cuvant_curent.
	/// </summary>
	private string cuvant_defapt;
	/// <summary>
	/// Raw word as loaded, used in messages, point and coin amounts, and loop lengths.
	/// </summary>
	private string cuvant;
	/// <summary>
	/// Characters of the shown word; litera_apasata copies matched letters into it and rebuilds
	/// wordLabel from it.
	/// </summary>
	private char[] cuvant_curent;
	public GameObject[] Componente;
	public Texture[] pictures;
    public UITexture wordLanguageTexture;

	public GameObject banut;

	private TweenAlpha UnMoment;
	public TweenScale TweenScale_Banuti;
	public TweenScale twScaleSeconds;
	public TweenScale twScaleMillis;
	public GameObject plusTime;
	public GameObject starFilled1;
	public GameObject starFilled2;
	public GameObject starFilled3;
	public GameObject shatteredGlass;
	public GameObject gunDown;

	public GameObject notGood;
	public GameObject lifeBox;
	/// <summary>
	/// -1 means no wrong guess yet; each miss pre-increments it before indexing Componente, so
	/// after the first miss it is 0.
	/// </summary>
	private int mistakes = -1;
	/// <summary>
	/// Countdown for the NEBUNESTE timed mode, in milliseconds, consumed by Nebuneste.
	/// </summary>
	private int milliseconds = 15000;
	/// <summary>
	/// Pending time change read by Nebuneste on its next tick: a positive value adds that many
	/// seconds, a negative one zeroes the timer.
	/// </summary>
	private int addSeconds;
	private bool nebunesc, twoPlayers;
	public Texture hangmanTextureEmpty;


	public ParticleSystem psLoseChakra;
	public UISprite spriteFilledLevelBar;
	public GameObject levelBar;
	public GameObject TwoButtonPopupPrefab;

    public UILabel labelWordShoot, labelSeconds, labelMillis, labelPoints;
		
    public UILabel wordLabel, clueLabel;
    public TweenAlpha clueTweenAlpha;
    public TweenAlpha darkBackgroundTweenAlpha;
    public TweenPosition clueCharacterTweenPosition;

    public Texture2D english_flag;
    public Texture2D romania_flag;

    // Use this for initialization
	void Start () {
		
		MediaPlayer.Instance.LowerMusicVolume();
        labelPoints.text = CurrentUser.GetPoints() + "";

		UnMoment = GameObject.Find("UnMoment").GetComponent<TweenAlpha>();

		// The word is built before the timed coroutine starts, so the first tick already has a
		// word on screen.
		PickWord();

		if(PlayerPrefs.HasKey("NEBUNESTE"))
		{
			notGood.SetActive (true);
			nebunesc = true;
			StartCoroutine (Nebuneste());
		}
		
		if(PlayerPrefs.HasKey("TWO_PLAYERS"))
		{
			// Two-player rounds hide the life box and level bar, and later skip every point and
			// coin change.
			twoPlayers = true;
			lifeBox.SetActive (false);
			levelBar.SetActive(false);
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			BackButton();
		}

		// Actions enqueued elsewhere, such as through the cloud call in GuessedWord, run here on
		// Unity's main thread, where scene objects may be touched.
		while(executeOnMainThread.TryDequeue(out Action action))
		{
			action.Invoke();
		}
	}

    public void ShowClue()
    {
        labelPoints.text = CurrentUser.GetPoints() + "";

        clueCharacterTweenPosition.PlayForward();
        clueTweenAlpha.PlayForward();
        
        var hints = cuvant_defapt.ToCharArray();
        // Every answer character absent from the shown text overwrites the clue, so the last
        // unrevealed letter is the one named; spaces are always in the label and never chosen, and
        // if nothing is missing the earlier clue text stays.
        foreach (var hint in hints)
        {
            if (!wordLabel.text.Contains(hint + ""))
            {
                clueLabel.text = Localization.Get(Constants.LOCALIZE_MY_INTUITION_SAYS) + " \"" + hint + "\"";
            }
        }

        StartCoroutine(HideClue());
    }

    IEnumerator HideClue()
    {
        yield return new WaitForSeconds(2);
        clueCharacterTweenPosition.PlayReverse();
        clueTweenAlpha.PlayReverse();
    }


	/// <summary>
	/// Resets the mistake count, hides all hangman parts and re-enables every letter button before
	/// building a new word, which lets the timed mode call it again after each solved word.
	/// </summary>
	private void PickWord()
	{
		mistakes = -1;
		for (int i = 0; i < Componente.Length; i++) 
		{
			Componente[i].SetActive(false);
		}

		GameObject letters = GameObject.Find("Letters");
		int cnt = letters.transform.childCount;
		for(int i = 0; i < cnt ; i++)
		{
			letters.transform.GetChild(i).GetComponent<UIButton>().isEnabled = true;
		}

		// A preset WORD takes priority; the flag then follows the language of SessionData's
		// current word, not the UI language.
		if (PlayerPrefs.HasKey ("WORD")) 
		{
			//joc ONLINE
		    cuvant = PlayerPrefs.GetString ("WORD");

            //set word in language
		    if (SessionData.Instance.currentWord.GetLanguage() == Constants.ENGLISH_LANGUAGE)
		    {
                wordLanguageTexture.mainTexture = english_flag;
		    }
		    else
		    {
		        wordLanguageTexture.mainTexture = romania_flag;
		    }
		} 
		else 
		{
			//joc normal
			ArrayList cuvinte = new ArrayList();
		    TextAsset textAsset;
		    // Level play reads the category's word file; any other round reads the Madness_
		    // resource for the current language.
		    if ((SessionData.Instance.currentCategoryName != null && SessionData.Instance.currentLevel > -1))
		    {
		        textAsset = Resources.Load(SessionData.Instance.categoryFileName) as TextAsset;

                if (Localization.language == Constants.ENGLISH_LANGUAGE)
		        {
                    wordLanguageTexture.mainTexture = english_flag;
		        }
		        else
		        {
                    wordLanguageTexture.mainTexture = romania_flag;
		        }
		    }
		    else
		    {
                textAsset =  Resources.Load("Madness_" + Localization.language) as TextAsset;
		    }
		    
		    // Splits on '\n' only; Trim then removes any '\r' left over from CRLF files, and blank
		    // lines are skipped.
		    string[] lines = textAsset.text.Split(new[] { "\n"[0] });
		    foreach (var word in lines)
		    {
		        if (word.Trim() != "")
		            cuvinte.Add(word.Trim());
		    }

		    // Random.Range with int bounds excludes the upper bound, so any word can be picked.
		    cuvant = cuvinte[UnityEngine.Random.Range(0, cuvinte.Count)].ToString();
		}

		
		// Example for "casa" in normal mode: cuvant_defapt becomes "c a s a " and wordLabel "c _ _
		// _ "; in easy mode they become "c a s a" and "c a _ a", since the last letter and
		// same-family vowels show.
		for (int i = 0; i < cuvant.Length; i++) 
		{
			// Outside hard mode the first letter shows and its button is disabled; accented forms
			// map to the base buttons a, ș, ț and i.
			if(i == 0)
			{
				cuvant_defapt = cuvant[0].ToString() + " ";
				if(PrefUtils.GetDifficulty() != Constants.LOCALIZE_HARD)
				{
					if("ÂâĂăAa".Contains(cuvant[0].ToString())) { GameObject.Find("a").GetComponent<UIButton>().isEnabled = false; }
					else if ("șȘşŞ".Contains(cuvant[0].ToString())) { GameObject.Find("ș").GetComponent<UIButton>().isEnabled = false; }
					else if ("țȚţŢ".Contains(cuvant[0].ToString())) { GameObject.Find("ț").GetComponent<UIButton>().isEnabled = false; }
					else if ("îÎ".Contains(cuvant[0].ToString())) { GameObject.Find("i").GetComponent<UIButton>().isEnabled = false; }
					else
					{ GameObject.Find(cuvant[0].ToString().ToLower()).GetComponent<UIButton>().isEnabled = false; }
					wordLabel.text = cuvant[i].ToString() + " ";
				}

				// Easy mode also disables the button of the last letter, which the last index then
				// appends without a trailing space.
				if(PrefUtils.GetDifficulty() == Constants.LOCALIZE_EASY)
				{
					if("ÂâĂăAa".Contains(cuvant[cuvant.Length - 1].ToString())) { GameObject.Find("a").GetComponent<UIButton>().isEnabled = false; }
					else if ("șȘşŞ".Contains(cuvant[cuvant.Length - 1].ToString())) { GameObject.Find("ș").GetComponent<UIButton>().isEnabled = false; }
					else if ("țȚţŢ".Contains(cuvant[cuvant.Length - 1].ToString())) { GameObject.Find("ț").GetComponent<UIButton>().isEnabled = false; }
					else if ("îÎ".Contains(cuvant[cuvant.Length - 1].ToString()))  { GameObject.Find("i").GetComponent<UIButton>().isEnabled = false; }
					else
					{ GameObject.Find(cuvant[cuvant.Length - 1].ToString().ToLower()).GetComponent<UIButton>().isEnabled = false; }
					wordLabel.text = cuvant[i].ToString() + " ";
				}

				// Hard mode hides even the first letter and leaves its button enabled.
				if(PrefUtils.GetDifficulty() == Constants.LOCALIZE_HARD)
				{
					wordLabel.text = "_ " ;
				}
			}
			else
			if( i == cuvant.Length - 1 && PrefUtils.GetDifficulty() == Constants.LOCALIZE_EASY)
			{
				cuvant_defapt = cuvant_defapt + cuvant[i].ToString();
				wordLabel.text = wordLabel.text + cuvant[i].ToString();
			}
			else
			
			if("ÂâĂăAa".Contains(cuvant[i].ToString()) || "ÎîiI".Contains(cuvant[i].ToString()))
			{
				if(PrefUtils.GetDifficulty() == Constants.LOCALIZE_EASY)
				{
					if( ("ÂâĂăAa".Contains(cuvant[0].ToString()) 
					    && "ÂâĂăAa".Contains(cuvant[i].ToString())) 
					    || ("ÂâĂăAa".Contains(cuvant[cuvant.Length - 1].ToString()) 
					        && "ÂâĂăAa".Contains(cuvant[i].ToString())) )
					{
						wordLabel.text = wordLabel.text + cuvant[i].ToString() + " ";
						cuvant_defapt =  cuvant_defapt + cuvant[i].ToString() + " ";
                        print(cuvant[i]);
					}
					else if( ("ÎîiI".Contains(cuvant[0].ToString()) 
					          && "ÎîiI".Contains(cuvant[i].ToString())) 
					    || ("ÎîiI".Contains(cuvant[cuvant.Length - 1].ToString()) 
					        && "ÎîiI".Contains(cuvant[i].ToString())) )
					{
						wordLabel.text = wordLabel.text + cuvant[i].ToString() + " ";
						cuvant_defapt =  cuvant_defapt + cuvant[i].ToString() + " ";
					}
					else
					{
						cuvant_defapt =  cuvant_defapt + cuvant[i].ToString() + " ";
						wordLabel.text = wordLabel.text + "_ " ;
					}
				}
				
				if(PrefUtils.GetDifficulty() == Constants.LOCALIZE_NORMAL)
				{
					if("ÂâĂăAa".Contains(cuvant[0].ToString()) && "ÂâĂăAa".Contains(cuvant[i].ToString())) 
					{ 
						wordLabel.text = wordLabel.text + cuvant[i].ToString() + " ";
						cuvant_defapt =  cuvant_defapt + cuvant[i].ToString() + " ";
					}
					else
					if("ÎîiI".Contains(cuvant[0].ToString()) && "ÎîiI".Contains(cuvant[i].ToString())) 
					{ 
						wordLabel.text = wordLabel.text + cuvant[i].ToString() + " ";
						cuvant_defapt =  cuvant_defapt + cuvant[i].ToString() + " ";
					}
					else
					{
						cuvant_defapt =  cuvant_defapt + cuvant[i].ToString() + " ";
						wordLabel.text = wordLabel.text + "_ " ;
					}
				}
				
				if(PrefUtils.GetDifficulty() == Constants.LOCALIZE_HARD)
				{
					cuvant_defapt =  cuvant_defapt + cuvant[i].ToString() + " ";
					wordLabel.text = wordLabel.text + "_ " ;
				}
			}
			else if(cuvant[0].ToString().ToLower().Contains(cuvant[i].ToString().ToLower()) 
			        		&& PrefUtils.GetDifficulty() == Constants.LOCALIZE_NORMAL
			        || PrefUtils.GetDifficulty() == Constants.LOCALIZE_EASY 
			        && (cuvant[cuvant.Length - 1].ToString().ToLower().Contains(cuvant[i].ToString().ToLower())
			        || cuvant[0].ToString().ToLower().Contains(cuvant[i].ToString().ToLower())))
			{
				wordLabel.text = wordLabel.text + cuvant[i].ToString() + " ";
				cuvant_defapt =  cuvant_defapt + cuvant[i].ToString() + " ";
			}
			else
			{
				cuvant_defapt =  cuvant_defapt + cuvant[i].ToString() + " ";
				wordLabel.text = wordLabel.text + "_ " ;
			}
		}

		// The snapshot must match wordLabel character for character, since guesses write into it
		// by cuvant_defapt indices.
		cuvant_curent = wordLabel.text.ToCharArray();
	}
	
	IEnumerator Nebuneste()
	{
		// Each tick waits about one frame yet subtracts deltaTime × 1500, so the 15000 start lasts
		// roughly ten real seconds; at 60 fps about 25 ms go per frame.
		while(milliseconds >= 0)
		{
			if(addSeconds != 0)
			{
				if(addSeconds > 0)
				{
					milliseconds = milliseconds + (addSeconds * 1000);
					GameObject p = NGUITools.AddChild(GameObject.Find("UI Root"), plusTime);
					p.GetComponent<PlusTime>().setAmount(addSeconds);
					p.GetComponent<PlusTime>().setPosition(new Vector3(UnityEngine.Random.Range(-150, 150), 
					                                                   UnityEngine.Random.Range(100, 200)));
				}
				else
				{
					milliseconds = 0;
				}
				addSeconds = 0;
			}

			yield return new WaitForSeconds(Time.deltaTime);
			// The empty check skips int.Parse on the first tick; a changed seconds value pulses
			// both labels.
			if(labelSeconds.text != "" 
			   && milliseconds/1000 != int.Parse(labelSeconds.text))
			{
				twScaleMillis.Toggle();
				twScaleSeconds.Toggle();
			}

			labelMillis.text = (milliseconds % 1000) + "";
			labelSeconds.text = (milliseconds / 1000) + "";
			milliseconds = milliseconds - (int)(Time.deltaTime * 1500);
		}

		// Reached once the timer drops below zero, including right after addSeconds forced it to
		// zero.
		Gameover();
		labelMillis.text = "0";
		labelSeconds.text = "0";
	}
	
	public void gunShots()
	{
		StartCoroutine(gunShotsFire());
	}
	
	IEnumerator gunShotsFire()
	{
		GameObject root = GameObject.Find("UI Root");

		// Four rounds of two shots, each spawning shattered glass at a random spot, then the
		// falling-bullets sound.
		for(int i = 0 ; i < 4 ; i++)
		{
			MediaPlayer.Instance.PlaySound(soundGunShot);
			yield return new WaitForSeconds(0.1f);
			NGUITools.AddChild(root, shatteredGlass).transform.localPosition = new Vector3 (UnityEngine.Random.Range(-200, 200), 
			                                                                                UnityEngine.Random.Range(-300, 300));
			
			MediaPlayer.Instance.PlaySound(soundGunShot);
			yield return new WaitForSeconds(0.1f);
			NGUITools.AddChild(root, shatteredGlass).transform.localPosition = new Vector3 (UnityEngine.Random.Range(-200, 200), 
			                                                                                UnityEngine.Random.Range(-300, 300));
			
			MediaPlayer.Instance.PlaySound(soundBulletsFall);
		}

	}

	public void litera_apasata(UIButton buton, UILabel label)
	{
		//daca nu e complet
		if(mistakes < 5 && wordLabel.text.Contains("_"))
		{
			//lithera e apasata
			buton.isEnabled = false;
			
			bool letterFound = false;
			// Every position is scanned so repeated letters all reveal; the A, I, Ț and Ș buttons
			// match each listed accented or cedilla form, copying the answer's own character so
			// diacritics show as written.
			for(int j = 0 ; j < cuvant_defapt.Length ; j++ ) 
			{
				if(label.text.Equals("A"))
				{
					if("AaĂăÂâ".Contains(cuvant_defapt[j].ToString()))
					{
						cuvant_curent[j] = cuvant_defapt[j];
						wordLabel.text = new string(cuvant_curent);
						letterFound = true;
					}	
				}
				else if(label.text.Equals("I"))
				{
					if("iIÎî".Contains(cuvant_defapt[j].ToString()))
					{
						cuvant_curent[j] = cuvant_defapt[j];
						wordLabel.text = new string(cuvant_curent);
						letterFound = true;
					}	
				}
				else if(label.text.Equals("Ț"))
				{
					if("țȚţŢ".Contains(cuvant_defapt[j].ToString()))
					{
						cuvant_curent[j] = cuvant_defapt[j];
						wordLabel.text = new string(cuvant_curent);
						letterFound = true;
					}	
				}
				else if(label.text.Equals("Ș"))
				{
					if("șȘşŞ".Contains(cuvant_defapt[j].ToString()))
					{
						cuvant_curent[j] = cuvant_defapt[j];
						wordLabel.text = new string(cuvant_curent);
						letterFound = true;
					}	
				}
				else if(cuvant_defapt[j].ToString().ToLower().Equals(label.text.ToLower()))
				{
					cuvant_curent[j] = cuvant_defapt[j];
					wordLabel.text = new string(cuvant_curent);
					letterFound = true;
				}
				
			}

			//daca nu e nici o litera corecta
			if(!letterFound)
			{
				if(PrefUtils.GetVibrate()) 
                { 
                    Handheld.Vibrate(); 
                }

				// The round is lost when the count equals pictures.Length; in timed mode -10000
				// makes Nebuneste zero the timer and call Gameover, and ten points are lost.
				Componente[++mistakes].SetActive(true);
				if(mistakes == pictures.Length)
				{
					if(nebunesc)
					{
						addSeconds = -10000;
						LosePoints(10);
						return;
					}
					
					Gameover();
				}
				else
				{
					MediaPlayer.Instance.PlaySound(sunet_gresit);
					
					if(nebunesc)
					{
						notGood.GetComponent<TweenPosition>().Toggle();
					}
					
					// Ordinary misses cost one point outside two-player rounds.
					if(!twoPlayers)
					{
						LosePoints(1);
					}
				}
			}
			else
			{
				MediaPlayer.Instance.PlaySound(sunet_corect);
				if(!PlayerPrefs.HasKey("TWO_PLAYERS"))
				{
					// Each correct guess outside two-player play gives one point and one coin
					// animation from the pressed button.
					StartCoroutine(creeaza_banuti(1, buton.transform.position));
					AddPoints(1);
				}
				
				//s-a completat cuvantul
				if(!wordLabel.text.Contains("_")) 
				{
					// A finished word is worth its length in extra points, on top of one point per
					// correct letter; two-player words earn none.
					if(!PlayerPrefs.HasKey("TWO_PLAYERS"))
					{
						AddPoints(cuvant.Length);
					}
					// Timed mode adds five seconds, coins for the word length and a fresh word;
					// PickWord resets mistakes.
					if(nebunesc)
					{
						if(!PlayerPrefs.HasKey("TWO_PLAYERS"))
							StartCoroutine(creeaza_banuti(cuvant.Length, buton.transform.position));
						
						//adauga timp
						addSeconds = addSeconds + 5;
						
						PickWord();
					}
					else
						//GAME OVER
					{
						if(PlayerPrefs.HasKey("ID_OPONENT"))
						{
							GameObject.Find("Label_comment").GetComponent<TweenAlpha>().Toggle();
						}

						darkBackgroundTweenAlpha.PlayForward();
						GameObject.Find("Label_GameOver").GetComponent<UILabel>().text = Localization.Get(Constants.LOCALIZE_YOU_GUESSED);
						GameObject.Find("GameOver").GetComponent<TweenPosition>().PlayForward();
						GameObject.Find("LabelGuessedWord").GetComponent<UILabel>().text = "\"" + cuvant + "\"";
						
						if(!PlayerPrefs.HasKey("TWO_PLAYERS"))
						{
							StartCoroutine(creeaza_banuti(cuvant.Length, buton.transform.position));
						}

						MediaPlayer.Instance.PlaySound(sunet_ghicit);

						// Online words report the result, sending the current mistake count.
						if(PlayerPrefs.HasKey("ONLINE_WORD_ID"))
						{
							GuessedWord();
						}

						StartCoroutine(ShowInterstitial());
					}
				}
				else
				{
					if(nebunesc)
					{
						// In timed mode each correct letter that does not finish the word adds one
						// second.
						addSeconds ++;
					}
				}
			}
		}
	}

	void GuessedWord()
	{
		// Sends the word id, mistake count and user id to the cloud function, handing it the
		// static queue that Update drains.
		var dic = new Dictionary<string, object>
		{
			{"wordId", PlayerPrefs.GetString("ONLINE_WORD_ID")},
			{"mistakes", mistakes},
			{"userId", CurrentUser.GetId()}
		};

        new FirebaseCloudCall<string>().CallFunction(Constants.FUNCTION_WORD_TRIED, executeOnMainThread, null, null, dic);
	}
	
	/// <summary>
	/// Changes only stored points; the label rises later as coins land in banut_ajuns.
	/// </summary>
	public void AddPoints(int nr)
	{
        CurrentUser.ModifyPoints(nr);
	}

	public void LosePoints(int nr)
	{
	    // One particle with a one-second lifetime marks the loss, and the label updates at once.
	    ParticleSystem.EmitParams emitParams = new ParticleSystem.EmitParams {startLifetime = 1};
		psLoseChakra.Emit(emitParams, 1);
        CurrentUser.ModifyPoints(-nr);
        labelPoints.text = CurrentUser.GetPoints() + "";
	}

	/// <summary>
	/// Reports online results, then shows either the timed-mode gun scene with the word or the
	/// game-over panel with the full answer; both schedule an interstitial.
	/// </summary>
	public void Gameover()
	{
		if(PlayerPrefs.HasKey("ONLINE_WORD_ID"))
		{
			GuessedWord ();
		}
		darkBackgroundTweenAlpha.PlayForward();
		if(nebunesc)
		{
			MediaPlayer.Instance.PlaySound(soundLoadGun);
			labelWordShoot.text = Localization.Get(Constants.LOCALIZE_YOU_HEARD_OF)
			                      + " \"" + cuvant.ToUpper () + "\"?!";
			gunDown.SetActive(true);
		}
		else
		{
			GameObject.Find("Label_GameOver").GetComponent<UILabel>().text = Localization.Get(Constants.LOCALIZE_IT_WASNT_MEANT_TO_BE, true);
			GameObject.Find("GameOver").GetComponent<TweenPosition>().PlayForward();
			GameObject.Find("LabelGuessedWord").GetComponent<UILabel>().text = "\"" + cuvant + "\"";
			
			// Level play hides SpriteNext on a loss.
			if(SessionData.Instance.currentLevel > -1)
			{
				GameObject.Find("SpriteNext").SetActive(false);
			}
			
			wordLabel.text = cuvant_defapt;
			MediaPlayer.Instance.PlaySound(sunet_aipierdut);
			
			//joc cu alte persoane
			if(PlayerPrefs.HasKey("ID_OPONENT"))
			{
				GameObject.Find("Label_comment").GetComponent<TweenAlpha>().Toggle();
			}
			
			//pierde puncte in joc normal
			if(!PlayerPrefs.HasKey("TWO_PLAYERS"))
			{
				// Outside two-player rounds the shown and stored points drain through
				// banuti_pierduti_.
				StartCoroutine(banuti_pierduti_());
			}
		}

		StartCoroutine(ShowInterstitial());
	}

	private IEnumerator ShowInterstitial()
	{
		// The three-second delay lets the end screen appear before the ad.
		yield return new WaitForSeconds(3);
		Ads.Instance.ShowInterstitial();
	}
	
	public void showStars()
	{
		StartCoroutine(ShowStarsAnim());
	}
	
	IEnumerator ShowStarsAnim()
	{
		// mistakes is -1 with no misses, so the third star needs at most one miss and the first at
		// most four.
		if(mistakes <= 3)
		{
			MediaPlayer.Instance.PlaySound(sound_awarded_star);
			starFilled1.SetActive(true);
		}
		
		yield return new WaitForSeconds(.5f);
		if(mistakes <= 2)
		{
			MediaPlayer.Instance.PlaySound(sound_awarded_star);
			starFilled2.SetActive(true);
		}
		
		yield return new WaitForSeconds(.5f);
		if(mistakes <= 0)
		{
			MediaPlayer.Instance.PlaySound(sound_awarded_star);
			starFilled3.SetActive(true);
		}
	}
	
	//RESTART SCENE
	public void replay()
	{
		click();

		// Online words return to the word list; other rounds reload the game scene.
		if(PlayerPrefs.HasKey("ONLINE_WORD_ID"))
		{
            Overlay.Instance.LoadScene(Constants.GUESS_WORDS_SCENE);
		}
		else
		{
            Overlay.Instance.LoadScene(Constants.SCENE_GAME);
		}
	}

	public void BackButton()
	{
		MediaPlayer.Instance.Click();

		// Leaving an online word asks first; the positive button calls LeaveScene.
		if(PlayerPrefs.HasKey("ONLINE_WORD_ID"))
		{
			NGUITools.AddChild(GameObject.FindGameObjectWithTag("Root"), TwoButtonPopupPrefab)
				.GetComponent<TwoButtonPopup>()
				    .SetPositiveButtonText(Localization.Get(Constants.LOCALIZE_I_DONT_CARE))
				        .SetPositiveButtonDelegate(LeaveScene)
				            .ShowMessage(Localization.Get(Constants.LOCALIZE_IF_YOU_LEAVE_GAMEOVER));
		}
		else
		{
		    Overlay.Instance.LoadScene(Constants.SCENE_MENU);
		}
	}

	public void LeaveScene()
	{
		// The word is reported with a mistake count of 5 before returning to the menu.
		mistakes = 5;
		GuessedWord();
        Overlay.Instance.LoadScene(Constants.SCENE_MENU);
	}

	// boton de click
	public void click()
	{
		MediaPlayer.Instance.Click();
	}

	public void banut_ajuns(GameObject obj)
	{
		Destroy(obj);
		
		MediaPlayer.Instance.PlaySound(sunet_banut);
		TweenScale_Banuti.Toggle();
		
		if(PlayerPrefs.HasKey("ID_BONUS"))
		{
			// Each arriving coin adds 2 to the shown total when ID_BONUS is set, otherwise 1;
			// stored points were already changed.
			labelPoints.text = (int.Parse(labelPoints.text) + 2) + "";
		}
		else
		{
			labelPoints.text = (int.Parse(labelPoints.text) + 1) + "";
		}

		PlayerPrefs.Save();
	}
	
	IEnumerator creeaza_banuti(int nr, Vector3 p)
	{
		// Coin count is scaled by Utils.getAmplifier; for nr 4 and an amplifier of 2, eight coins
		// spawn 0.1 s apart.
		nr = nr * Utils.getAmplifier();

		for(int i = 0 ; i < nr ; i ++)
		{
			yield return new WaitForSeconds(.1f);
			Instantiate(banut, p, Quaternion.identity).GetComponent<TweenPosition>().PlayForward();
		}
	}
	
	public void vezi_definitia()
	{
		click();

		SessionData.Instance.LogEvent(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, "SeeDefinition", null);
		// The word is URL-escaped so diacritics and spaces survive in the query.
		Application.OpenURL ("http://dexonline.ro/definitie/" + UnityEngine.Networking.UnityWebRequest.EscapeURL (cuvant));
	}
	
	public void urmatorul_cuvant()
	{
		click();

		if(SessionData.Instance.currentLevel > -1)
		{
			// A lost level word reloads the game scene instead of saving progress.
			if(mistakes == pictures.Length)
			{
                Overlay.Instance.LoadScene(Constants.SCENE_GAME);
			}
			else
			{
				PlayerPrefs.SetInt("NR_GRESELI", mistakes);
				PlayerPrefs.Save();

				// Example: two misses leave mistakes at 1, giving two stars; the stars and level
				// are then saved for the category.
				if(mistakes <= 0)
				{
					SessionData.Instance.finishedWithStars = 3;
				}
				else
				if(mistakes <= 2)
				{
					SessionData.Instance.finishedWithStars = 2;
				}
				else
				if(mistakes <= 3)
				{
					SessionData.Instance.finishedWithStars = 1;
				}
				else
				{
					SessionData.Instance.finishedWithStars = 0;
				}

                CurrentUser.SaveLevel(SessionData.Instance.currentCategoryName, SessionData.Instance.currentLevel, SessionData.Instance.finishedWithStars);
				Overlay.Instance.LoadScene(SessionData.Instance.currentCategoryScenario);
			}
		}
		else
		{
			// Without a preset WORD the menu loads; otherwise tournament, bonus, two-player and
			// online cases are tried in that order, each ending the method.
			if(!PlayerPrefs.HasKey("WORD"))
			{
                Overlay.Instance.LoadScene(Constants.SCENE_MENU);
			}
			else
			{
				//turneu
				if(PlayerPrefs.HasKey("CUVINTE_RAMASE"))
				{
					if(PlayerPrefs.GetInt("CUVINTE_RAMASE") > 0)
					{
						StartCoroutine("ghiceste_cuvant_");
					}
					else
					{
						StartCoroutine(mesaj(PlayerPrefs.GetString("NUME_OPONENT") + "\nnu mai are cuvinte..."));
					}
					return;
				}
				
				//cuvantul de bonus
				if(PlayerPrefs.HasKey("ID_BONUS"))
				{
					StartCoroutine("cuvant_bonus_");
					return;
				}
				
				if(PlayerPrefs.HasKey("TWO_PLAYERS"))
				{
					GameObject.Find("GameOver").GetComponent<TweenAlpha>().Toggle();
					GameObject.Find("Container_MsgBox").GetComponent<TweenAlpha>().PlayForward();
					return;
				}

                if (PlayerPrefs.HasKey("ONLINE_WORD_ID"))
                {
                    Overlay.Instance.LoadScene(Constants.GUESS_WORDS_SCENE);
                }
			}
		}
	}
	
	public void next(UILabel label)
	{
		click ();

		// The passed label must have at least three characters; the text stored as WORD is read
		// from Label_PuneCuvantul, which PickWord then uses.
		if(label.text.Length >= 3)
		{
			PlayerPrefs.SetString ("WORD", GameObject.Find("Label_PuneCuvantul").GetComponent<UILabel>().text);
			PlayerPrefs.Save ();

            Overlay.Instance.LoadScene(Constants.SCENE_GAME);
		}
	}

	IEnumerator mesaj(string msg)
	{
		// The overlay fades in with the text and fades out after two seconds.
		UnMoment.PlayForward();
		UnMoment.transform.Find("Label").GetComponent<UILabel>().text = msg;
		yield return new WaitForSeconds(2);
		UnMoment.PlayReverse();
	}
	
	// cumpara indiciu
	public void indiciu()
	{
		// int.Parse needs COST_INDICIU to hold an integer string; an absent key yields an empty
		// string and a FormatException.
		if(CurrentUser.GetPoints() >= int.Parse(PlayerPrefs.GetString("COST_INDICIU")))
		{
			StartCoroutine(mesaj(PlayerPrefs.GetString("INDICIU")));
			
			PlayerPrefs.SetInt("BANUTI", PlayerPrefs.GetInt("BANUTI")
			                   					    			- int.Parse(PlayerPrefs.GetString("COST_INDICIU")));
			// Setting the cost to "0" makes later hints free.
			PlayerPrefs.SetString("COST_INDICIU", "0");
			PlayerPrefs.Save();
			
			GameObject.Find("Banuti").GetComponent<UILabel>().text = PlayerPrefs.GetInt("BANUTI").ToString();
		}
		else
		{
			StartCoroutine(mesaj("Nu ai destui bani."));
		}
	}
	
	public void comment(UILabel comment)
	{
		// The coroutine is started by name, passing the label text as its argument.
		StartCoroutine("comment_", comment.text);
	}
	
	public void profil()
	{
		Application.OpenURL ("https://www.facebook.com/" + PlayerPrefs.GetString("ID_OPONENT"));
	}
	
	IEnumerator banuti_pierduti_()
	{
		// At most one point per letter is lost, 0.1 s apart, stopping once the label reads 0; with
		// 3 shown and a five-letter word, three are lost.
		for(int i = 0 ; i < cuvant.Length ; i++)
		{
			if(int.Parse(labelPoints.text) == 0) {break;}

            yield return new WaitForSeconds(.1f);

			MediaPlayer.Instance.PlaySound(banuti_pierduti);
			TweenScale_Banuti.Toggle();

			CurrentUser.ModifyPoints(-1);
			labelPoints.text = (Int32.Parse(labelPoints.text) - 1) + "";
		}
	}

    /// <summary>
    /// Static, so one queue is shared by all Game instances and outlives scene reloads.
    /// </summary>
    private static readonly ConcurrentQueue<Action> executeOnMainThread = new ConcurrentQueue<Action>();
}
