using UnityEngine;

public class SpineAudioHandler : MonoBehaviour
{
    public AudioClip[] _arrayVO;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayVO(int index = 0)
    {
        // An empty array or an index past the end plays nothing.
        if (_arrayVO == null || _arrayVO.Length == 0 || index >= _arrayVO.Length) return;

        AudioManager.Instance.PlaySoundEffect(_arrayVO[index]);
    }
}
