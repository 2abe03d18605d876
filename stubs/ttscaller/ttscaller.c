/* Stand-in for ttscaller, the caller of AquesTalk (a commercial speech synthesizer):
   speaks with the espeak-ng library (Japanese) and hands the speech over as WAV bytes. */
#include <stdlib.h>
#include <string.h>
#include <espeak-ng/speak_lib.h>

static int rate;
static unsigned char *wav;
static int size;

/* AquesTalk voice names and the espeak-ng variants that stand in for them */
static const char *variants[][2] = {
	{"aq_f1c", "f1"}, {"aq_f3a", "f3"}, {"aq_huskey", "whisperf"}, {"aq_m4b", "m4"},
	{"aq_mf1", "f5"}, {"aq_rb2", "robosoft2"}, {"aq_rb3", "robosoft3"}, {"aq_rm", "m6"},
	{"aq_robo", "robosoft"}, {"aq_yukkuri", "f2"}, {"ar_f4", "f4"}, {"ar_m5", "m5"},
	{"ar_mf2", "m2"}, {"ar_rm3", "m3"},
};

static int collect(short *samples, int n, espeak_EVENT *events)
{
	if (n > 0) {
		wav = realloc(wav, size + n * 2);
		memcpy(wav + size, samples, n * 2);
		size += n * 2;
	}
	return 0;
}

static void put32(unsigned char *p, int v)
{
	p[0] = v; p[1] = v >> 8; p[2] = v >> 16; p[3] = v >> 24;
}

void initAquestalk(void)
{
	if (rate > 0) return;
	rate = espeak_Initialize(AUDIO_OUTPUT_SYNCHRONOUS, 0, NULL, 0);
	espeak_SetSynthCallback(collect);
}

int deleteAquestalk(void)
{
	free(wav);
	wav = NULL;
	size = 0;
	return 0;
}

/* speed 100 is the normal rate; returns the size of the WAV bytes, 0 when nothing was spoken */
int calcAquestalk(const char *text, const char *voice, int speed)
{
	char name[32] = "ja";
	for (size_t i = 0; i < sizeof variants / sizeof variants[0]; i++) {
		if (strncmp(voice, variants[i][0], strlen(variants[i][0])) == 0) {
			strcat(strcat(name, "+"), variants[i][1]);
			break;
		}
	}
	deleteAquestalk();
	if (*text == 0) return 0;
	wav = malloc(44);
	size = 44;
	espeak_SetVoiceByName(name);
	espeak_SetParameter(espeakRATE, espeakRATE_NORMAL * speed / 100, 0);
	if (espeak_Synth(text, strlen(text) + 1, 0, POS_CHARACTER, 0, espeakCHARS_UTF8, NULL, NULL) != EE_OK) return -1;
	/* RIFF/WAVE header: 16-bit PCM, mono */
	memcpy(wav, "RIFF....WAVEfmt ", 16);
	put32(wav + 4, size - 8);
	put32(wav + 16, 16);
	put32(wav + 20, 1 | 1 << 16);
	put32(wav + 24, rate);
	put32(wav + 28, rate * 2);
	put32(wav + 32, 2 | 16 << 16);
	memcpy(wav + 36, "data", 4);
	put32(wav + 40, size - 44);
	return size;
}

/* text in AquesTalk's kana notation */
int calcAquestalkKigou(const char *text, const char *voice, int speed)
{
	return calcAquestalk(text, voice, speed);
}

int copyAquestalk(unsigned char *b, int n)
{
	if (n > size) n = size;
	memcpy(b, wav, n);
	return n;
}
