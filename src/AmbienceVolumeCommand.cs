/*
 * Carries one ambience volume change: the controller index, the value and the priority channel.
 * Each property only reads or writes its private backing field, with no checks or clamping.
 */
using System;
using Boo.Lang;
[Serializable]
public class AmbienceVolumeCommand
{
    
    private AmbienceControllerIndex _controllerIndex;
    
    private float _value;
    
    private AmbiencePriority _channel;
    
    public AmbienceControllerIndex controllerIndex
    {
        get
        {
            return _controllerIndex;
        }
        set
        {
            _controllerIndex = value;
        }
    }
    
    public float value
    {
        get
        {
            return _value;
        }
        set
        {
            _value = value;
        }
    }
    
    public AmbiencePriority channel
    {
        get
        {
            return _channel;
        }
        set
        {
            _channel = value;
        }
    }
}
