/*
 * Stand-in for the plug-in's backend (native part): libWLMailToolbar.so.
 * Each export the plug-in binds forwards to a function pointer that the managed stand-in
 * (WLMailToolbarStub.Backend.Register) hands in through WLMRegister. The slot numbers are the
 * order of the entries in Backend.cs. Strings are passed through untouched (UTF-16 from Mono for
 * the CharSet.Unicode entries, so they are opaque pointers here); BOOL is a 4-byte int.
 * An export whose slot is empty does nothing and answers 0.
 */
#define EXPORT __attribute__((visibility("default")))
#define SLOTS 24

static void *slots[SLOTS];

EXPORT void WLMRegister(int index, void *fn)
{
	if (index >= 0 && index < SLOTS)
		slots[index] = fn;
}

#define FWD_VOID(i, name, params, args) \
	EXPORT void name params { if (slots[i]) ((void (*) params) slots[i]) args; }
#define FWD_INT(i, name, params, args) \
	EXPORT int name params { return slots[i] ? ((int (*) params) slots[i]) args : 0; }

FWD_VOID(0, WLMAbout, (void), ())
FWD_INT(1, WLMSettings, (int show), (show))
FWD_VOID(2, WLMTrainFiles, (const void *dir, int n, int spam), (dir, n, spam))
FWD_INT(3, WLMAddSendersToList, (const void *senders, int block, int training, int move), (senders, block, training, move))
FWD_VOID(4, WLMSetForders, (const void *list, void *buf, int size), (list, buf, size))
FWD_VOID(5, WLMInitialize, (void), ())
FWD_VOID(6, WLMUninitialize, (void), ())
FWD_INT(7, WLMGetStringValue, (const void *name, void *buf, int size), (name, buf, size))
FWD_INT(8, WLMGetNumOption, (const char *name), (name))
FWD_VOID(9, WLMSetNumOption, (const char *name, int value), (name, value))
FWD_INT(10, WLMLoadInternationalString, (int id, void *buf, int size), (id, buf, size))
FWD_VOID(11, WLMTrainCleanEmail, (const void *mail, const void *dir), (mail, dir))
FWD_VOID(12, WLMAddRecipientsToAllow, (const void *recipients), (recipients))
FWD_VOID(13, WLMGetNextFilteredURI, (void *buf, int size, void *reason, int reasonSize), (buf, size, reason, reasonSize))
FWD_INT(14, WLMLockFilterFileDir, (void), ())
FWD_VOID(15, WLMUnlockFilterFileDir, (void), ())
FWD_VOID(16, WLMPCTASDebugPrint, (const void *text), (text))
FWD_VOID(17, WLMPCTASDebugPrintEx, (const void *text, int value), (text, value))
FWD_VOID(18, WLMUpdateRegisterAndRestart, (const void *tag, int folderId), (tag, folderId))
FWD_VOID(19, WLMEnsureShutdown, (int restart), (restart))
FWD_VOID(20, WLMRestart, (void), ())
FWD_INT(21, WLMStartProgressDlg, (unsigned int total), (total))
FWD_INT(22, WLMStopProgressDlg, (void), ())
FWD_INT(23, WLMSetProgressPos, (unsigned int pos), (pos))
