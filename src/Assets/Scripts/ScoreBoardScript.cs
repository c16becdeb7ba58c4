/*
 * Holds both players' scores and writes them into the text elements. Start places the texts along
 * the bottom and hides the score object until MenuScript shows it. Changing a score does not
 * refresh the text; UpdateScore must be called afterwards.
 */
using UnityEngine.UI;
using UnityEngine;

public class ScoreBoardScript : MonoBehaviour
{
    public GameObject scoreObject;
    public int player1Score, player2Score;
    public Text player1ScoreText, dash, player2ScoreText;

    // Use this for initialization
    void Start ()
    {
        // Must run while the object is active, since FindWithTag only finds active objects;
        // MenuScript later reaches the object through this field.
        scoreObject = GameObject.FindWithTag("Score");

        // Screen.height / 2 is integer division; a height of 600 puts y at -300 + 50 = -250 from
        // the anchor.
        player1ScoreText.rectTransform.anchoredPosition = new Vector2(-80, -Screen.height / 2 + 50);
        dash.rectTransform.anchoredPosition = new Vector2(0, -Screen.height / 2 + 50);
        player2ScoreText.rectTransform.anchoredPosition = new Vector2(80, -Screen.height / 2 + 50);

        scoreObject.SetActive(false);

        player1Score = 0;
        player2Score = 0;

        UpdateScore();
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void UpdateScore()
    {
        player1ScoreText.text = player1Score.ToString();
        player2ScoreText.text = player2Score.ToString();
    }
}
