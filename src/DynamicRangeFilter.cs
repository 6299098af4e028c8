using UnityEngine;

public class DynamicRangeFilter : MonoBehaviour
{
    public float threshold = 50.0f; // Все уровни громкости выше этого порога сжимаются
    public int ratio = 4; // Какое значение -- входной сигнал/выходной сигнал; Пример: 4 -- 4 децибела входа, 1 дБ на выходе.

    public void OnAudioFilterRead(float[] _data, int _channels)
    {
        for (int i = 0; i < _data.Length; i++)
        {
            bool negative = false;
            // The sign is saved because the decibel conversion works on magnitude only.
            if (_data[i] < 0) negative = true;

            float db_out = SoundTool.LinearToDecibel(Mathf.Abs(_data[i]));
            // Above the threshold, the excess is divided by the ratio. With threshold 50 and ratio
            // 4, 70 dB becomes 55 dB.
            if (db_out > threshold) db_out = threshold + (1f / ratio) * (db_out - threshold);

            if (negative)
            {
                _data[i] = -SoundTool.DecibelToLinear(db_out);
            }
            else
            {
                _data[i] = SoundTool.DecibelToLinear(db_out);
            }
        }
    }
}
