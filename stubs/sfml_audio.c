/* Stand-in for SFML's audio module (sfml-audio-2.dll) under Linux: musics and sounds keep their
   file, loop flag, volume and status, and play nothing. Layouts, in the caller's storage: every
   sound source starts with its status (0 stopped, 1 paused, 2 playing) at +0, its loop flag at +4
   and its volume (0 to 100) at +8; a music keeps its file name from +12. */
#include "stub.h"
#include <stdio.h>
#include <string.h>

typedef struct { int status, loop; float volume; } source;
typedef struct { source s; char file[52]; } music;

EXPORT music *THISCALL MusicConstruct(music *m)
{
    memset(m, 0, sizeof *m);
    m->s.volume = 100;
    return m;
}
EXPORT void THISCALL MusicDestruct(music *m) { memset(m, 0, sizeof *m); }

/* False when the file cannot be opened. */
EXPORT int THISCALL MusicOpenFromFile(music *m, const std_string *file)
{
    FILE *f = fopen(std_string_data(file), "rb");
    if (!f) return 0;
    fclose(f);
    snprintf(m->file, sizeof m->file, "%s", std_string_data(file));
    return 1;
}

EXPORT void THISCALL SoundStreamPlay(source *s) { s->status = 2; }
EXPORT void THISCALL SoundStreamStop(source *s) { s->status = 0; }
EXPORT void THISCALL SoundStreamSetLoop(source *s, int loop) { s->loop = loop & 0xFF; }
EXPORT int THISCALL SoundStreamGetStatus(source *s) { return s->status; }
EXPORT void THISCALL SoundSourceSetVolume(source *s, float volume) { s->volume = volume; }
EXPORT void THISCALL SoundStop(source *s) { s->status = 0; }
EXPORT void THISCALL SoundDestruct(source *s) { memset(s, 0, sizeof *s); }
EXPORT void THISCALL SoundBufferDestruct(void *buffer) { memset(buffer, 0, 32); }
