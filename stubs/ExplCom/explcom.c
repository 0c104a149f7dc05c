/*
 * Stands in for LExplorDRAVARA.dll, the native explorer window library (header EXPLCOM.H) that
 * src/ExplCom/ExplcomFu.cs wraps, which can't be had here. It keeps the workspace's tree elements
 * and the fixed-length lists (FLL) in memory and, as the window does when it is shown, changed or
 * closed, asks the caller's callbacks for what it shows: window, tree and list headers, each tree
 * element's text and image, the list's columns and cells. It has no screen: a shown window is written
 * to stdout as text, and ToggleWindow returns at once (no own message loop).
 * Only the functions a caller calls are here; the resource ids of the native library's bitmaps, icon
 * and menu (GetTree16 ... GetMenue, SetTreeImage, GetMenuItems) and IsKrPWDRunning are not.
 * The list element length listElemDataLen of CreateWorkSpace is the FLL's own here.
 * Results: handles and pointers are NULL, ints -1 on a bad argument; else 0, an index, or the state.
 * Build: gcc -shared -fPIC -o libLExplorDRAVARA.so explcom.c (Mono loads DllImport "LExplorDRAVARA.dll"
 * as libLExplorDRAVARA.so from the directory of the assembly that declares it).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* ExplNotifyInfo of ExplStructs.cs. */
typedef struct
{
    int NotifyCode;
    int Mode;
    void *Elem;
    int Index;
    int Image;
    char Text[260];
} NotifyInfo;

typedef int (*CbInfo)(NotifyInfo *info);
typedef int (*CbComp)(void *param1, void *param2, NotifyInfo *info);

/* Notify codes and mode flags of ExplcomFu.cs that the window sends or reads. */
enum
{
    FrameWndHeader = -3, FrameTreeHeader = -5, FrameListHeader = -8, FrameIsClosed = -10,
    ListColumnCount = -1, ListColumnOffset = 0x0000, ListHeaderOffset = 0x1000,
    TreeGetStringAndImage = 0, TreeSelChanged = 1,
    ModeNoHeaderOverTree = 0x0400, ModeNoHeaderOverList = 0x0800,
    WindowOff = 0, WindowOn = 1, WindowToggle = 2
};

typedef struct Workspace Workspace;

/* A fixed-length list: MaxListElems elements of OffsetToNextListElem bytes, of which the first
   `size` are shown (the list is virtual: the list callback gives the cells by index). */
typedef struct
{
    unsigned max, elemLen, size;
    char *elems;
    CbInfo cbList;
    Workspace *ws;      /* the workspace it is connected to, and the tree element */
    int treeIndex;
} Fll;

/* The explorer window's workspace: the tree elements in display order (depth first), each a copy of
   the caller's treeElemDataLen bytes, with its level and the list connected to it. */
struct Workspace
{
    unsigned maxTree, treeLen, maxList, count;
    char *tree;
    int *level;
    Fll **list;
    CbInfo cbFrame, cbList, cbTree;
    unsigned mode;
    int shown, selected;
};

static int Notify(CbInfo cb, int code, void *elem, int index, NotifyInfo *info)
{
    memset(info, 0, sizeof *info);
    info->NotifyCode = code;
    info->Elem = elem;
    info->Index = index;
    return cb ? cb(info) : 0;
}

static void *TreeElem(Workspace *ws, unsigned index)
{
    return ws->tree + (size_t)index * ws->treeLen;
}

/* Shows the window: asks the callbacks for every text and writes the window out. */
static void Draw(Workspace *ws)
{
    NotifyInfo info;
    unsigned i, row;
    Fll *fll = ws->count ? ws->list[ws->selected] : NULL;

    Notify(ws->cbFrame, FrameWndHeader, NULL, 0, &info);
    printf("[%s]\n", info.Text);
    if (!(ws->mode & ModeNoHeaderOverTree))
    {
        Notify(ws->cbFrame, FrameTreeHeader, NULL, 0, &info);
        printf("%s\n", info.Text);
    }
    for (i = 0; i < ws->count; i++)
    {
        Notify(ws->cbTree, TreeGetStringAndImage, TreeElem(ws, i), (int)i, &info);
        printf("%*s%c %s (%d)\n", 2 * ws->level[i], "", (int)i == ws->selected ? '>' : '-', info.Text, info.Image);
    }
    if (fll)
    {
        CbInfo cb = fll->cbList ? fll->cbList : ws->cbList;
        int columns = Notify(cb, ListColumnCount, NULL, 0, &info), c;
        if (!(ws->mode & ModeNoHeaderOverList))
        {
            Notify(ws->cbFrame, FrameListHeader, NULL, 0, &info);
            printf("%s\n", info.Text);
        }
        for (c = 0; c < columns; c++)
        {
            Notify(cb, ListHeaderOffset + c, NULL, c, &info);
            printf("%s%s", c ? " | " : "", info.Text);
        }
        printf("\n");
        for (row = 0; row < fll->size && row < ws->maxList; row++)
        {
            for (c = 0; c < columns; c++)
            {
                Notify(cb, ListColumnOffset + c, fll->elems + (size_t)row * fll->elemLen, (int)row, &info);
                printf("%s%s", c ? " | " : "", info.Text);
            }
            printf("\n");
        }
    }
    fflush(stdout);
}

static void Redraw(Workspace *ws)
{
    if (ws && ws->shown)
    {
        Draw(ws);
    }
}

void *CreateWorkSpace(unsigned maxTreeElems, unsigned treeElemDataLen, unsigned maxListElems, unsigned listElemDataLen)
{
    Workspace *ws;
    if (maxTreeElems == 0 || treeElemDataLen == 0 || (ws = calloc(1, sizeof *ws)) == NULL)
    {
        return NULL;
    }
    ws->maxTree = maxTreeElems;
    ws->treeLen = treeElemDataLen;
    ws->maxList = maxListElems;
    ws->tree = calloc(maxTreeElems, treeElemDataLen);
    ws->level = calloc(maxTreeElems, sizeof *ws->level);
    ws->list = calloc(maxTreeElems, sizeof *ws->list);
    return ws;
}

/* Adds the root (a copy of treeRoot's treeElemDataLen bytes) as element 0, keeps the callbacks and
   the mode (ExplMode flags). The user object and the compare callback (for sorting on a click on a
   column header, which no one makes here) are not needed. */
int AddRootAndInitWorkspace(Workspace *ws, void *userObject, CbInfo cbFrame, CbInfo cbList, CbComp cbComp,
    CbInfo cbTree, void *treeRoot, unsigned mode)
{
    if (ws == NULL || treeRoot == NULL || ws->count != 0)
    {
        return -1;
    }
    ws->cbFrame = cbFrame;
    ws->cbList = cbList;
    ws->cbTree = cbTree;
    ws->mode = mode;
    memcpy(TreeElem(ws, 0), treeRoot, ws->treeLen);
    ws->count = 1;
    return 0;
}

/* Adds a copy of treeElem after the last element, at the given level (1 and more; the root is 0):
   it becomes a child of the last element one level up. Returns its index. */
int AddOneTreeElemToWorkspace(Workspace *ws, void *treeElem, int level)
{
    if (ws == NULL || treeElem == NULL || ws->count == 0 || ws->count == ws->maxTree
        || level < 1 || level > ws->level[ws->count - 1] + 1)
    {
        return -1;
    }
    memcpy(TreeElem(ws, ws->count), treeElem, ws->treeLen);
    ws->level[ws->count] = level;
    ws->count++;
    Redraw(ws);
    return (int)ws->count - 1;
}

void *GetPointerToTreeElemFromTreeElemIndexInWorkspace(Workspace *ws, unsigned index)
{
    return ws != NULL && index < ws->count ? TreeElem(ws, index) : NULL;
}

/* Shows (selecting the root) or hides the window; returns 1 when it is shown, else 0. */
int ToggleWindow(Workspace *ws, unsigned mode)
{
    NotifyInfo info;
    int show;
    if (ws == NULL || ws->count == 0 || mode > WindowToggle)
    {
        return -1;
    }
    show = mode == WindowToggle ? !ws->shown : mode == WindowOn;
    if (show && !ws->shown)
    {
        ws->shown = 1;
        ws->selected = 0;
        Notify(ws->cbTree, TreeSelChanged, TreeElem(ws, 0), 0, &info);
        Draw(ws);
    }
    else if (!show && ws->shown)
    {
        ws->shown = 0;
        Notify(ws->cbFrame, FrameIsClosed, NULL, 0, &info);
    }
    return ws->shown;
}

void *CreateCFLL(unsigned maxListElems, unsigned offsetToNextListElem, void *userObject, CbInfo cbList, CbComp cbComp)
{
    Fll *fll;
    if (maxListElems == 0 || offsetToNextListElem == 0 || (fll = calloc(1, sizeof *fll)) == NULL)
    {
        return NULL;
    }
    fll->max = maxListElems;
    fll->elemLen = offsetToNextListElem;
    fll->elems = calloc(maxListElems, offsetToNextListElem);
    fll->cbList = cbList;
    fll->treeIndex = -1;
    return fll;
}

int SetSizeOfVirtualListInCFLL(Fll *fll, unsigned numListElems)
{
    if (fll == NULL || numListElems > fll->max)
    {
        return -1;
    }
    fll->size = numListElems;
    Redraw(fll->ws);
    return 0;
}

/* Makes the list the one shown while the tree element (a pointer got from the workspace) is selected. */
int ConnectElemsToTreeFromFLL(Fll *fll, Workspace *ws, char *treeElem)
{
    size_t offset;
    if (fll == NULL || ws == NULL || fll->ws != NULL || treeElem < ws->tree
        || (offset = (size_t)(treeElem - ws->tree)) % ws->treeLen != 0 || offset / ws->treeLen >= ws->count
        || ws->list[offset / ws->treeLen] != NULL)
    {
        return -1;
    }
    fll->ws = ws;
    fll->treeIndex = (int)(offset / ws->treeLen);
    ws->list[fll->treeIndex] = fll;
    Redraw(ws);
    return 0;
}

int DisconnectFromTreeWithFLL(Fll *fll, Workspace *ws, char *treeElem)
{
    if (fll == NULL || ws == NULL || fll->ws != ws || treeElem != TreeElem(ws, (unsigned)fll->treeIndex))
    {
        return -1;
    }
    ws->list[fll->treeIndex] = NULL;
    fll->ws = NULL;
    fll->treeIndex = -1;
    Redraw(ws);
    return 0;
}

int ReleaseFLL(Fll *fll)
{
    if (fll == NULL)
    {
        return -1;
    }
    if (fll->ws != NULL)
    {
        DisconnectFromTreeWithFLL(fll, fll->ws, TreeElem(fll->ws, (unsigned)fll->treeIndex));
    }
    free(fll->elems);
    free(fll);
    return 0;
}

/* Closes the window if shown, lets go of the connected lists and frees the workspace. */
int ReleaseWorkSpace(Workspace *ws)
{
    unsigned i;
    if (ws == NULL)
    {
        return -1;
    }
    if (ws->count != 0)
    {
        ToggleWindow(ws, WindowOff);
    }
    for (i = 0; i < ws->count; i++)
    {
        if (ws->list[i] != NULL)
        {
            ws->list[i]->ws = NULL;
            ws->list[i]->treeIndex = -1;
        }
    }
    free(ws->tree);
    free(ws->level);
    free(ws->list);
    free(ws);
    return 0;
}
