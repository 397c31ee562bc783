/*
 * Serializable holder for the default and user-created challenge text lists.
 */
using System.Collections.Generic;

[System.Serializable]
public class ChallengesData
{
    public List<string> defaultChallenges;
    public List<string> userChallenges;


}
