/// <summary>
/// Serializable quest record holding id, progress, receive and starQuest, which receiving
/// increments; Create fills all four fields.
/// </summary>
[System.Serializable]
public class QuestMain
{
    public int idQuest;
    public int starQuest;
    public int progress;
    public int receive;

    public static QuestMain Create(int idQuest, int starQuest, int progress, int receive)
    {
        QuestMain quest = new QuestMain();
        quest.idQuest = idQuest;
        quest.starQuest = starQuest;
        quest.progress = progress;
        quest.receive = receive;
        return quest;
    }
}
