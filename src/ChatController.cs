/*
 * Drives the chat input box. Selecting it swaps in a dark background and shows the send button;
 * deselecting restores the transparent look and clears the text. Sending posts the message locally
 * and to the server, prefixed by the player name and the text of the Coords label. At most one
 * message can be sent every five seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChatController : MonoBehaviour , ISelectHandler, IDeselectHandler
{
    InputField inputField;
    Image inputBackground;
    Text inputText;

    public GameObject sendButton;
    float lastMessageTime;
    Text coordsText;
    void Start()
    {
        inputField = GameObject.Find("InputChat").GetComponent<InputField>();
        inputBackground = GameObject.Find("InputChat").GetComponent<Image>();
        inputText = GameObject.Find("InputChatText").GetComponent<Text>();

        inputBackground.overrideSprite = Resources.Load<Sprite>("Images/GUI/Transparent 1");
        sendButton.SetActive(false);

        coordsText = GameObject.Find("Coords").GetComponent<Text>();
    }

    public void OnSelect(BaseEventData data)
    {
        inputBackground.overrideSprite = Resources.Load<Sprite>("Images/GUI/blackTrans 1");
        sendButton.SetActive(true);
    }
    public void OnDeselect(BaseEventData data)
    {
        inputBackground.overrideSprite = Resources.Load<Sprite>("Images/GUI/Transparent 1");
        sendButton.SetActive(false);
        inputField.text = string.Empty;
        inputText.text = string.Empty;
    }

    public void SendChatMessage()
    {
        // lastMessageTime starts at 0, so the first send passes; after a send it holds the
        // earliest time the next one is allowed.
        if(lastMessageTime<Time.time)
        {
        	string messageString = inputField.text;
        	// Empty messages, a lone space and messages over 80 characters are dropped silently,
        	// and they don't start the cooldown.
        	if(messageString.Length < 1 || messageString.Length > 80 || messageString == " "){
        	return;
        	}
            ChatFunctions.AddChatMessage("game",PhotonNetwork.playerName+": "+coordsText.text+": "+inputField.text);
            ChatFunctions.AddChatMessageToServer(PhotonNetwork.playerName+": "+coordsText.text+": "+inputField.text);

            // For example, a send at 12.0 s blocks further sends until Time.time passes 17.0 s.
            lastMessageTime = Time.time+5.0f;
            inputField.text = string.Empty;
            inputText.text = string.Empty;

            inputBackground.overrideSprite = Resources.Load<Sprite>("Images/GUI/Transparent 1");
            sendButton.SetActive(false);

        }else
        {
            
            // A send that comes too early keeps the typed text, so it can be sent again after the
            // wait.
            ChatFunctions.AddChatMessage("game","You typed too fast, please wait..");
        }
    }

}
