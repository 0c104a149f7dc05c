/* Stands in for u2lTorderel.Irw.net.dll, the user function library (UFL) through which the formulas of Crystal
   reports reach the program: the reports' Crystal engine hands it its callback object for a job (InitFromNET, an IUnknown, kept with a
   reference of its own); the formula function Variable() of the Crystal stand-in (Rendering.cs) asks it for the job's
   object (UflObject) and calls the object's Variable method. Built with gcc as libu2lTorderel.Irw.net.so, which Mono
   loads for u2lTorderel.Irw.net.dll. */
#include <stddef.h>

typedef struct Unknown Unknown;
typedef struct
{
    long (*QueryInterface)(Unknown *self, const void *iid, void **object);
    unsigned long (*AddRef)(Unknown *self);
    unsigned long (*Release)(Unknown *self);
} UnknownVtbl;
struct Unknown
{
    const UnknownVtbl *vtbl;
};

#define JOBS 16
static Unknown *jobs[JOBS];

/* Keeps the job's callback object (a job outside 0..15 is refused); the object kept before is released. */
void InitFromNET(int job, Unknown *object)
{
    if (job < 0 || job >= JOBS)
    {
        return;
    }
    if (object != NULL)
    {
        object->vtbl->AddRef(object);
    }
    if (jobs[job] != NULL)
    {
        jobs[job]->vtbl->Release(jobs[job]);
    }
    jobs[job] = object;
}

/* The job's callback object, or NULL. */
Unknown *UflObject(int job)
{
    return job >= 0 && job < JOBS ? jobs[job] : NULL;
}
