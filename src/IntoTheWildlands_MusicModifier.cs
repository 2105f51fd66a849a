/*
 * Chooses background music from the data of the hex where the player party stands. Load plays it
 * and subscribes to player arrivals, each arrival reads the party's hex again and replays, and
 * Unload removes the subscription.
 */
using LogicEngine;
using UnityEngine;
using VALSAFEN;

public class IntoTheWildlands_MusicModifier : MusicModifier
{
    private AudioDataObject _music;

    private const string musicGlobalMap = "Music_Global_Map";
    private const string musicMapChase = "Music_Map_Inquisition_Chase";

    public override void Load()
    {
        base.Load();
        _music = GetMusic();
        Play();
        MoveToState.OnArrivePlayer += OnArrive;
    }

    private AudioDataObject GetMusic()
    {
        return GM.AudioManager.GetMusicAudioData(SM.Game.PlayerParty.Coord.CoordData().Music);
    }

    void Play()
    {
        GM.AudioManager.PlayBGM(_music);
    }

    public override void Unload()
    {
        base.Unload();
        MoveToState.OnArrivePlayer -= OnArrive;
    }

    /// <summary>
    /// The coord argument is not read; the music comes from the party's current hex.
    /// </summary>
    public void OnArrive(HexCoord coord)
    {
        _music = GetMusic();
        Play();
    }

    AudioDataObject GetMusicByCoord(HexCoord coord)
    {
        var theme = GM.AudioManager.GetAudioDataObject(musicMapChase);
        
        // The width is halved with integer division, so SizeX 20 gives 10: X 11 gets the global
        // map theme and X 10 keeps the chase theme.
        if(coord.X > SM.Game.Map.SizeX / 2)
            theme = GM.AudioManager.GetAudioDataObject(musicGlobalMap);
        
        return theme;
    }
}
